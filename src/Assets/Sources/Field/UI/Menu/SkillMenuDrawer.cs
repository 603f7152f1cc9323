/*
 * Draws the skill submenu: a list of owned skills paged four at a time with a detail panel for the
 * highlighted one, and a second list of the eight install slots, one per direction header. Opening
 * returns to the last highlighted skill and shows the slots dimmed. Decision moves the active
 * colour from the skill list to the slot list, which InstallDisplayUpdate then redraws. Close
 * resets the remembered index to zero.
 */
using System.Collections.Generic;
using System.Linq;
using Menu;
using UnityEngine;

namespace Field
{
    /// <summary>
    /// スキルコマンド表示、制御のクラス
    /// </summary>
    public class SkillMenuDrawer : AbstractBaseCommandDrawer
    {
        /// <summary>
        /// スキルデータベースの参照
        /// </summary>
        [SerializeField] private MasterSkillDatabaseReader databaseReader;
        /// <summary>
        /// スキル概要、装備状態の表示
        /// </summary>
        [SerializeField] private TextStepDisplay installInfoDisplay;
        /// <summary>
        /// スキルコンテナへの参照
        /// </summary>
        private SkillContainer container;
        /// <summary>
        /// スキルのインデックスと装備状態の表示するときのヘッダーの項目
        /// </summary>
        private IReadOnlyList<string> HeaderOfInstallIndex { get; } = new string[8] { "↑", "↗\uFE0E", "→", "↘\uFE0E", "↓", "↙\uFE0E", "←", "↖\uFE0E" };
        /// <summary>
        /// 今フレームアイテム欄をしている項目の番号を覚えておく
        /// </summary>
        private int possessionIndex;
        public void Init(SkillContainer container, MainCommandDisplay commandDisplay)
        {
            this.container = container;
            this.commandDisplay = commandDisplay;
        }
        /// <summary>
        /// 項目を選択中の表示
        /// </summary>
        public override void UpdateDisplay(int targetIndex)
        {
            // With no owned skills there is nothing to index, so the list, the info panel and the
            // page counter are left as they are.
            if (container.PossessionSkillIds.Count == 0) { return; }
            MenuUtility.GenerateMenuText(commandDisplay.Main, container.PossessionSkillIds, 4, PossessionText, targetIndex);
            var baseData = databaseReader.SearchSkillData(container.PossessionSkillIds[targetIndex], CharacterType.Player);
            string text = TextPreset.TextFrameGenerate(TextPreset.NameText, baseData.Name.ToString());
            text += TextPreset.LinefeedCode;
            text += TextPreset.TextFrameGenerate(TextPreset.CostText, baseData.Cost.ToString());
            text += TextPreset.LinefeedCode;
            text += baseData.Descriprion;
            text += TextPreset.LinefeedCode;
            commandDisplay.Info.SetUp(text, "", "");
            // Remembered so that the next Open restores this highlight until Close clears it.
            possessionIndex = targetIndex;
            GeneratePageText(targetIndex);
        }
        /// <summary>
        /// インデックスしされているスキル名と装備しているかどうかの文字列を生成
        /// </summary>
        private string PossessionText(int id)
        {
            // Owned skills that are also installed get the installed marker appended to their
            // name.
            string installedText = container.IsInstalled(id) ? TextPreset.InstalledText : "";
            return databaseReader.SearchSkillData(id, CharacterType.Player).Name + installedText;
        }
        private string InstalledText(int index)
        {
            // The slot index picks both the direction header and the skill at the same position in
            // InstalledSkillIds; for example, slot 2 pairs the third header with the third
            // installed skill.
            return HeaderOfInstallIndex[index] + ":" + databaseReader.SearchSkillData(container.InstalledSkillIds[index], CharacterType.Player).Name;
        }
        /// <summary>
        /// プレビューを描写
        /// </summary>
        public override void Preview()
        {
            MenuUtility.GeneratePreviewMenuText(commandDisplay.Main, container.PossessionSkillIds, PossessionText, 4);
            GeneratePageText(0);
        }
        public override void Open()
        {
            base.Open();
            // Open draws the remembered skill rather than the first one; the index is zero after
            // Close or on first use.
            UpdateDisplay(possessionIndex);// 前回値を表示
            // 表示色を制御
            commandDisplay.ChangeCommandDisplayColor(Color.white);
            // The slot list stays dimmed until Decision hands focus to it.
            installInfoDisplay.ColorChange(TextPreset.nonActiveTextColor);
            InstallPreview();
        }
        public override void Close()
        {
            base.Close();
            installInfoDisplay.RemoveAll();
            possessionIndex = 0;// インデックスを覚えておくのは、開いたときのみ
        }
        public override void Decision(int targetIndex)
        {
            // Focus passes from the skill list to the slot list by swapping which of the two is
            // white.
            commandDisplay.Main.ColorChange(TextPreset.nonActiveTextColor);
            installInfoDisplay.ColorChange(Color.white);
        }
        public void InstallDisplayUpdate(int index)
        {
            // The slots are the indices 0 to 7, all on one page.
            MenuUtility.GenerateMenuText(installInfoDisplay, Enumerable.Range(0, HeaderOfInstallIndex.Count).ToList(), HeaderOfInstallIndex.Count, InstalledText, index);
        }
        private void InstallPreview()
        {
            MenuUtility.GeneratePreviewMenuText(installInfoDisplay, InstalledText, HeaderOfInstallIndex.Count);
        }
        private void GeneratePageText(int index)
        {
            MenuUtility.GeneratePageText(commandDisplay.Page, index, 4, container.PossessionSkillIds.Count);
        }
    }
}
