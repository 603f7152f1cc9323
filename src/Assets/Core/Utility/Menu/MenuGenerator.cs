/*
 * Builds the three menu kinds, wires each menu's decision and pointer-move streams to the caller's
 * callbacks, and makes the new menu the MenuController's target. When a menu closes with a
 * non-null previous menu, the controller's target goes back to that menu. A null previous menu
 * leaves the target unchanged. Each new menu is also published on OnGenerateMenu.
 */
using UniRx;
using System;
namespace Menu
{
    public class MenuGenerator
    {
        MenuController controller;
        Subject<BaseMenu> generateMenuSubject = new();
        public System.IObservable<BaseMenu> OnGenerateMenu => generateMenuSubject;

        public MenuGenerator(MenuController controller)
        {
            this.controller = controller;

        }

        /// <summary>
        /// The default limitOfIndex of 999 exceeds the cell count of any grid under 1000 cells, so
        /// it places no limit on such grids.
        /// </summary>
        public CloseCommandMenu GenerateCloseCommandMenu(int xLimit, int yLimit, Action<int> command, Action<int> pointerMoveAction, int closeIndex, BaseMenu beforeMenu = null, bool continuousClosable = false, int limitOfIndex = 999)
        {
            var menu = new CloseCommandMenu(xLimit, yLimit, closeIndex,limitOfIndex,beforeMenu, continuousClosable);
            GeneralSetting(menu, command, pointerMoveAction);
            return menu;
        }

        public AllClosableMenu GenerateAllClosableMenu(int xLimit, int yLimit, Action<int> command, Action<int> pointerMoveAction,BaseMenu beforeMenu = null,bool isClosableByCancel = false, int limitOfIndex = 999)
        {
            var menu = new AllClosableMenu(xLimit,yLimit, limitOfIndex,beforeMenu, isClosableByCancel);
            GeneralSetting(menu, command, pointerMoveAction);
            return menu;
        }

        public CloseByCancelMenu GenerateCloseByCancelMenu(int xLimit, int yLimit,Action<int> command, Action<int> pointerMoveAction, Action closeAction = null, BaseMenu beforeMenu = null, int limitOfIndex = 999)
        {
            var menu = new CloseByCancelMenu(xLimit, yLimit, limitOfIndex, beforeMenu);
            GeneralSetting(menu, command, pointerMoveAction);
            // closeAction runs on every close, including closes whose previous menu is null.
            menu.OnClose.Subscribe(_ => closeAction?.Invoke());
            return menu;
        }

        /// <summary>
        /// Menuの共通の設定を行う
        /// </summary>
        /// <param name="menu">設定するメニュー</param>
        void GeneralSetting(BaseMenu menu, Action<int> command, Action<int> pointerMoveAction)
        {
            menu.OnDecision.Subscribe((index) => command?.Invoke(index));
            menu.OnMovePointer.Subscribe((index) => pointerMoveAction?.Invoke(index));
            // Filtering out null keeps a top-level menu's close from handing the controller a null
            // target.
            menu.OnClose.Where(target => target!=null).Subscribe((target) => controller.SetTargetMenu(target));
            // Subscriptions are set up before the menu becomes the target, and the menu is
            // announced last, so listeners of OnGenerateMenu get a fully wired menu.
            controller.SetTargetMenu(menu);
            generateMenuSubject.OnNext(menu);
        }
    }
}
