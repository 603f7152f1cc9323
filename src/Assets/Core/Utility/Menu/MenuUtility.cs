/*
 * Builds the text of field menus: one page of a list with the selected row emphasised, previews of
 * a first page or of a numbered list, and a page counter. Rows are joined with
 * TextPreset.LinefeedCode and passed to a TextStepDisplay through SetUp; only GenerateMenuText
 * also calls Skip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Field;
using UnityEngine;
using UnityEngine.UI;

namespace Menu
{
    /// <summary>
    /// メニューに表示するテキストを作る
    /// </summary>
    public static class MenuUtility
    {
        /// <summary>初期メニューのコマンド順（InitMenuDrawerの登録順と同じ）</summary>
        public static IReadOnlyList<MenuType> InitMenuOrder { get; } = new MenuType[]
        {
            MenuType.Item,
            MenuType.Skill,
            MenuType.Application,
            MenuType.Collect,
            MenuType.Setting,
        };

        /// <summary>
        /// 選択中の項目があるページを、選択中の項目を強調して表示する
        /// </summary>
        /// <param name="selectedSize">選択中の項目の文字サイズ（0なら変えない）</param>
        /// <param name="isSelectedBold">選択中の項目を太字にするか</param>
        public static void GenerateMenuText<T>(TextStepDisplay display, IReadOnlyList<T> items, int rowsPerPage, Func<T, string> textFunc, int selectedIndex, int selectedSize = 0, bool isSelectedBold = true)
        {
            // start is the first index of the selected row's page: rowsPerPage 6 and selectedIndex
            // 8 give 8 / 6 * 6 = 6.
            int start = selectedIndex / rowsPerPage * rowsPerPage;
            // The last page may be short: 10 items with start 6 show min(6, 4) = 4 rows, indexes 6
            // to 9; selectedIndex must be below items.Count, or the count turns negative and Range
            // throws.
            var rows = Enumerable.Range(start, Mathf.Min(rowsPerPage, items.Count - start)).Select(index =>
            {
                string row = textFunc(items[index]);
                if (index != selectedIndex) return row;
                // Size is applied before bold, so the bold tag wraps the size tag.
                if (selectedSize > 0) row = TextPreset.GenerateSizeTag(row, selectedSize);
                return isSelectedBold ? TextPreset.GenerateBoldTag(row) : row;
            });
            display.SetUp(string.Join(TextPreset.LinefeedCode, rows));
            // Skip shows the whole page at once instead of stepping through it.
            display.Skip();
        }

        /// <summary>
        /// 選択前のプレビューとして最初のページを表示する
        /// </summary>
        public static void GeneratePreviewMenuText<T>(TextStepDisplay display, IReadOnlyList<T> items, Func<T, string> textFunc, int rowsPerPage)
        {
            // Unlike GenerateMenuText, no row is emphasised and Skip is not called.
            display.SetUp(string.Join(TextPreset.LinefeedCode, items.Take(rowsPerPage).Select(textFunc)));
        }

        /// <summary>
        /// 番号から作った項目をすべて表示する
        /// </summary>
        public static void GeneratePreviewMenuText(TextStepDisplay display, Func<int, string> textFunc, int count)
        {
            display.SetUp(string.Join(TextPreset.LinefeedCode, Enumerable.Range(0, count).Select(textFunc)));
        }

        /// <summary>
        /// 現在のページと総ページ数を表示する
        /// </summary>
        public static void GeneratePageText(Text pageText, int index, int rowsPerPage, int total)
        {
            // Ceiling division with a floor of one page: total 13 with rowsPerPage 6 gives (13 +
            // 5) / 6 = 3, and total 0 gives 1.
            int pageCount = Mathf.Max(1, (total + rowsPerPage - 1) / rowsPerPage);
            // For example, index 7 with 6 rows and 13 items shows 2/3.
            pageText.text = (index / rowsPerPage + 1) + "/" + pageCount;
        }
    }
}
