/*
 * Draws the settings submenu, which holds a single fixed entry. Selecting that entry also shows a
 * note in the info area, and the preview clears the page counter.
 */
using Menu;

namespace Field
{
    /// <summary>
    /// 設定コマンドの表示を行うクラス
    /// </summary>
    public class SettingMenuDrawer : AbstractBaseCommandDrawer
    {
        public void Init(MainCommandDisplay commandDisplay)
        {
            this.commandDisplay = commandDisplay;
        }
        public override void Preview()
        {
            MenuUtility.GeneratePreviewMenuText(commandDisplay.Main, index => "物語を終わる", 1);
            commandDisplay.Page.text = "";
        }
        public override void UpdateDisplay(int targetIndex)
        {
            // A one-element list gives a single page with one entry.
            MenuUtility.GenerateMenuText(commandDisplay.Main, new int[] { 1 }, 1, index => "物語を終わる", targetIndex);
            commandDisplay.Info.SetUp("記録は自動で行われます。");
        }
    }
}
