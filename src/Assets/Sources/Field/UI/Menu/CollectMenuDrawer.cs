/*
 * Draws the collection submenu from a list of entry ids, looking up each id's name and description
 * in the collection database, with four entries per page.
 */
using System.Collections.Generic;
using Menu;
using UnityEngine;

namespace Field
{
    /// <summary>
    /// コレクトコマンドの表示、制御をするクラス
    /// </summary>
    public class CollectMenuDrawer : AbstractBaseCommandDrawer
    {
        [SerializeField] private MasterCollectDatabaseReader databaseReader;
        /// <summary>
        /// 図鑑の参照
        /// </summary>
        private IReadOnlyList<int> collectDataIds;
        public void Init(IReadOnlyList<int> collectDataIds, MainCommandDisplay commandDisplay)
        {
            this.collectDataIds = collectDataIds;
            this.commandDisplay = commandDisplay;
        }
        /// <summary>
        /// 項目選択中の描写
        /// </summary>
        public override void UpdateDisplay(int index)
        {
            // Renders the page that contains index with that entry highlighted, then shows the
            // entry's description in the info area. The index must be within collectDataIds.
            MenuUtility.GenerateMenuText(commandDisplay.Main, collectDataIds, 4, CollectName, index);
            commandDisplay.Info.SetUp(databaseReader.Data(collectDataIds[index]).Description, "", "");
            GeneratePageText(index);
        }
        /// <summary>
        /// プレビューの描写
        /// </summary>
        public override void Preview()
        {
            // The preview always shows the first page, so the counter is built for index 0.
            MenuUtility.GeneratePreviewMenuText(commandDisplay.Main, collectDataIds, CollectName, 4);
            GeneratePageText(0);
        }
        /// <summary>
        /// 図鑑の名前を取得する
        /// </summary>
        private string CollectName(int id)
        {
            return databaseReader.Data(id).Name;
        }
        private void GeneratePageText(int index)
        {
            MenuUtility.GeneratePageText(commandDisplay.Page, index, 4, collectDataIds.Count);
        }
    }
}
