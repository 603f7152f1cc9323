/*
 * Menu that closes itself after every decision, once the base has reported the index, and closes
 * on cancel only if it was built with isClosableByCancel set to true.
 */
namespace Menu
{
    public class AllClosableMenu : BaseMenu
    {
        bool isClosableByCancel;

        public AllClosableMenu(int xLimit,int yLimit,int limitOfIndex,BaseMenu beforeMenu,bool isClosableByCancel)
        {
            this.isClosableByCancel = isClosableByCancel;
            GeneralSetting(xLimit, yLimit, limitOfIndex,beforeMenu);
        }

        public override void Decision()
        {
            base.Decision();
            Close();
        }

        public override void Cancel()
        {
            if (!isClosableByCancel) return;
            Close();
        }
    }
}
