/*
 * Menu that keeps the base decision handling, which reports the index without closing, and closes
 * on every cancel.
 */
namespace Menu
{
    /// <summary>
    /// Close→Cancel
    /// Decisionで反応しないメニュー
    /// </summary>
    public class CloseByCancelMenu : BaseMenu
    {
        public CloseByCancelMenu(int xLimit, int yLimit, int limitOfIndex, BaseMenu beforeMenu)
        {
            GeneralSetting(xLimit, yLimit, limitOfIndex,beforeMenu);
        }

        public override void Cancel()
        {
            Close();
        }
    }
}
