/*
 * Placeholder submenu with no selectable entries: its preview writes a fixed error message into
 * the main display and blanks the page counter, and selection draws nothing.
 */
using Menu;
using UnityEngine;
using UnityEngine.UI;

namespace Field
{
    /// <summary>
    /// アプリケーションコマンドは未完成品なので未実装とする
    /// </summary>
    public class ApplicationMenuDrawer : AbstractBaseCommandDrawer
    {
        public void Init(MainCommandDisplay commandDisplay)
        {
            this.commandDisplay = commandDisplay;
        }
        public override void Preview()
        {
            commandDisplay.Main.SetUp("Error.使用できません", "", "", null);
            commandDisplay.Page.text = "";
        }
        public override void UpdateDisplay(int targetIndex)
        {

        }
    }
}
