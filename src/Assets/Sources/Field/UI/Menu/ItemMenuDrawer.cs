/*
 * Draws the item menu: a list of owned items at four per page, details of the selected item, and a
 * side list of the four installed slots. If the selected item has a Heal effect, the side list
 * gains a "使用する" row at index 0, which moves each slot down by one index. The selected position is
 * kept in possessionIndex, so Open redraws the same item, and Close resets it to 0. Init must run
 * before any drawing, because every method reads the container.
 */
using System.Collections.Generic;
using System.Linq;
using Menu;
using UnityEngine;

namespace Field
{
    /// <summary>
    /// アイテムコマンドの表示、制御のクラス
    /// </summary>
    public class ItemMenuDrawer : AbstractBaseCommandDrawer
    {
        /// <summary>
        /// アイテムデータベースの参照
        /// </summary>
        [SerializeField] private MasterItemDatabaseReader databaseReader;
        /// <summary>
        /// アイテムの装備、概要の表示
        /// </summary>
        [SerializeField] private TextStepDisplay installInfoDisplay;
        /// <summary>
        /// アイテムコンテナへの参照
        /// </summary>
        private ItemContainer container;
        /// <summary>
        /// 現在フレームアイテム欄をしている項目の番号を覚えておく
        /// </summary>
        private int possessionIndex;
        /// <summary>
        /// Four slot labels. Their count (4) sets the length of the install list, or 5 when the
        /// heal row is added.
        /// </summary>
        private IReadOnlyList<string> HeaderOfInstallIndex { get; } = new string[4]{"↑","→","↓","←"};

        public void Init(ItemContainer container, MainCommandDisplay commandDisplay)
        {
            this.container = container;
            this.commandDisplay = commandDisplay;
        }
        public override void UpdateDisplay(int index)
        {
            // With no owned items, nothing is redrawn and possessionIndex keeps its value, so the
            // list is never indexed past its end.
            if (container.PossessionItems.Count == 0) { return; }
            // 申し訳程度かもしれないけど所持している項目の場所を覚えておく
            possessionIndex = index;
            // Four items per page. Index 5, for example, is drawn on the second page.
            MenuUtility.GenerateMenuText(commandDisplay.Main, container.PossessionItems, 4, PossessionText, index);
            InstallPreviewUpdate();
            installInfoDisplay.Skip();

            // The detail text is name, recast time, description and battle description, one per
            // line. A RecastTime of 3 shows as "3s".
            var baseData = databaseReader.Read(container.PossessionItems[index].Id).BaseData;
            string text = TextPreset.TextFrameGenerate(TextPreset.NameText, baseData.Name.ToString());
            text += TextPreset.LinefeedCode;
            text += TextPreset.TextFrameGenerate(TextPreset.RecastText, $"{baseData.RecastTime}s");
            text += TextPreset.LinefeedCode;
            text += baseData.Description;
            text += TextPreset.LinefeedCode;
            text += baseData.BattleDescription;
            commandDisplay.Info.SetUp(text, "", "");
            GeneratePageText(index);
        }
        /// <summary>
        /// アイテムインデックスを所持数と装備しているかどうか書き出す
        /// </summary>
        private string PossessionText(ItemInfo info)
        {
            // Each row reads "name:count", followed by the installed mark when the item is
            // equipped.
            string installedText = container.isInstalled(info) ? TextPreset.InstalledText : "";
            return databaseReader.ReadName(info.Id) + ":" + info.Count.ToString() + installedText;
        }
        private string InstalledText(int installedIndex)
        {
            // installedIndex runs 0–3: slot 0 gets "↑" and slot 3 gets "←".
            return HeaderOfInstallIndex[installedIndex] + ":" + databaseReader.Read(container.InstalledItems[installedIndex].Id).BaseData.Name;
        }
        private void GeneratePageText(int index)
        {
            MenuUtility.GeneratePageText(commandDisplay.Page, index, 4, container.PossessionItems.Count);
        }
        /// <summary>
        /// 装備中のアイテム名、回復アイテム装備ありのコマンドの場合は"使用する"を追加して書き出す
        /// </summary>
        private string InstalledTextWithCommand(int index)
        {
            // With a heal item selected, index 0 is the use row. Index 2 maps to slot 1, which
            // gets the "→" label.
            if (index == 0)
            {
                return "使用する";
            }
            return HeaderOfInstallIndex[index - 1] + ":" + databaseReader.Read(container.InstalledItems[index - 1].Id).BaseData.Name;
        }
        private string CurrentInstalledText(int index)
        {
            // 状況に応じて描写する文章を変える
            if (!isHealItemSelected) { return InstalledText(index); }
            return InstalledTextWithCommand(index);
        }
        public override void Preview()
        {
            // Shows the first page with no selection and page number 0, while another menu is
            // active.
            MenuUtility.GeneratePreviewMenuText(commandDisplay.Main, container.PossessionItems, PossessionText, 4);
            GeneratePageText(0);
        }
        public override void Open()
        {
            base.Open();
            // Redraws at the remembered item rather than at 0. The slot list is dimmed until a
            // decision is made.
            UpdateDisplay(possessionIndex);
            installInfoDisplay.ColorChange(TextPreset.nonActiveTextColor);
            InstallPreviewUpdate();
        }
        public override void Decision(int targetIndex)
        {
            // The decision moves the highlight: the item list dims and the slot list turns white.
            // targetIndex is not read.
            commandDisplay.ChangeCommandDisplayColor(TextPreset.nonActiveTextColor);
            installInfoDisplay.ColorChange(Color.white);
        }
        public override void Close()
        {
            base.Close();
            installInfoDisplay.RemoveAll();
            // Resetting to 0 means the next fresh open starts at the first item.
            possessionIndex = 0;
        }
        private void InstallPreviewUpdate()
        {
            if (container.PossessionItems.Count == 0) { return; }
            if (isHealItemSelected)
            {
                MenuUtility.GeneratePreviewMenuText(installInfoDisplay, InstalledTextWithCommand, HeaderOfInstallIndex.Count + 1);
            }
            else
            {
                MenuUtility.GeneratePreviewMenuText(installInfoDisplay, InstalledText, HeaderOfInstallIndex.Count);
            }
        }
        public void InstallDisplayUpdate(int index)
        {
            // The heal row adds one entry: 5 rows in all (use + 4 slots), otherwise 4.
            int plusNum = isHealItemSelected ? 1: 0;
            MenuUtility.GenerateMenuText(installInfoDisplay, Enumerable.Range(0, HeaderOfInstallIndex.Count + plusNum).ToList(), HeaderOfInstallIndex.Count + plusNum, CurrentInstalledText, index);
        }
        /// <summary>
        /// This is recomputed from possessionIndex on every access, so it follows whichever item
        /// was last drawn. It indexes PossessionItems, which is why the drawing paths check for an
        /// empty list first.
        /// </summary>
        private bool isHealItemSelected => SkillEffectGenerator.IsContainTargetEffect(SkillEffectType.Heal, databaseReader.Read(container.PossessionItems[possessionIndex].Id).EffectDatas);
    }
}
