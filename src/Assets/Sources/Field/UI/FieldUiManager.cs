/*
 * Sets up the field's UI once the player data, camera, state and menu managers exist. Item, skill,
 * collect, application and setting drawers get the player's containers and one shared command
 * display. The five drawers with a menu type are registered by type, and subscriptions forward
 * each opened menu's decisions, pointer moves and close to the matching drawer. Shop and install
 * sub-menus are wired the same way. The pointer shows only in the Default state, and the log
 * window is built last. Initialize must run once, before any of these streams fire.
 */
using Field.Event;
using System.Collections.Generic;
using Menu;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Field
{
    /// <summary>
    /// フィールドに出てくるUIの制御をするマネージャー
    /// </summary>
    public class FieldUiManager : MonoBehaviour
    {
        /// <summary>
        /// UI表示に必要なデータを受け取る
        /// </summary>
        public void Initialize(PlayerFieldData playerFieldData, CameraChanger cameraChanger, FieldStateManager stateManager, PlayerFieldMenuManager fieldMenuManager)
        {
            // ポインターの表示制御をする
            accesiblePointerViewer.Initialize(cameraChanger);
            // Any state other than Default hides the pointer, so it stays hidden while a menu or
            // event is active.
            stateManager.OnStateChange.Subscribe(state =>
            {
                accesiblePointerViewer.CanViewPointer = state == FieldState.Default;
            });

            // Every drawer given this object writes into the same main, info and page texts. The
            // shop drawer does not receive it.
            MainCommandDisplay commandDisplay = new MainCommandDisplay(commandInfoDisplay, infoDataDisplay, pageText);

            // フィールドメニューのデータ保持クラスの初期化
            initMenuDrawer.Init(itemMenuDrawer, skillMenuDrawer, collectMenuDrawer, applicationMenuDrawer, settingMenuDrawer, playerFieldData);
            itemMenuDrawer.Init(playerFieldData.ItemContainer, commandDisplay);
            skillMenuDrawer.Init(playerFieldData.SkillContainer, commandDisplay);
            collectMenuDrawer.Init(playerFieldData.collectedDataIds, commandDisplay);
            applicationMenuDrawer.Init(commandDisplay);
            shopMenuDrawer.Init(playerFieldData.FragmentContainer, playerFieldData.ItemContainer);
            settingMenuDrawer.Init(commandDisplay);

            // Dictionary.Add throws on a duplicate key, so a second Initialize call on the same
            // instance fails here. Only these five types can be looked up when a menu opens.
            menuDrawerPerType.Add(MenuType.Init, initMenuDrawer);
            menuDrawerPerType.Add(MenuType.Item, itemMenuDrawer);
            menuDrawerPerType.Add(MenuType.Skill, skillMenuDrawer);
            menuDrawerPerType.Add(MenuType.Collect, collectMenuDrawer);
            menuDrawerPerType.Add(MenuType.Setting, settingMenuDrawer);

            // Each opening subscribes the current menu's three streams to the drawer, then draws
            // index 0 before Open makes the drawer visible.
            fieldMenuManager.OnMenuOpen.Subscribe(type =>
            {
                var drawer = menuDrawerPerType[type];
                var menu = fieldMenuManager.CurrentMenu;
                menu.OnDecision.Subscribe(index => drawer.Decision(index));
                menu.OnMovePointer.Subscribe(index => drawer.UpdateDisplay(index));
                menu.OnClose.Subscribe(_ => drawer.Close());
                drawer.UpdateDisplay(0);
                drawer.Open();
            });
            // Re-opening only calls Open, with no new subscriptions and no redraw at index 0, so
            // the drawer keeps its remembered position.
            fieldMenuManager.OnMenuReOpen.Subscribe(type =>
            {
                menuDrawerPerType[type].Open();
            });

            // The shop drawer is opened with the event's data before its subscriptions are made,
            // then drawn at index 0.
            shopEventExecuter.OnStarthShop.Subscribe(menu =>
            {
                shopMenuDrawer.Open(shopEventExecuter.EventData);
                menu.OnDecision.Subscribe(index => shopMenuDrawer.Decision(index));
                menu.OnMovePointer.Subscribe(index => shopMenuDrawer.UpdateDisplay(index));
                menu.OnClose.Subscribe(_ => shopMenuDrawer.Close());
                shopMenuDrawer.UpdateDisplay(0);
            });

            // The install sub-menu redraws the slot list on both pointer moves and decisions.
            // Closing it calls the item drawer's Open, which restores the item list at the
            // remembered item.
            fieldMenuManager.ItemMenuManager.OnStartToiInstall.Subscribe(menu =>
            {
                itemMenuDrawer.InstallDisplayUpdate(0);
                menu.OnMovePointer.Subscribe(index => itemMenuDrawer.InstallDisplayUpdate(index));
                menu.OnDecision.Subscribe(index => itemMenuDrawer.InstallDisplayUpdate(index));
                menu.OnClose.Subscribe(_ => itemMenuDrawer.Open());
            });
            // Same wiring as the item install sub-menu, but for the skill drawer.
            fieldMenuManager.SkillMenuManager.OnStartToiInstall.Subscribe(menu =>
            {
                skillMenuDrawer.InstallDisplayUpdate(0);
                menu.OnMovePointer.Subscribe(index => skillMenuDrawer.InstallDisplayUpdate(index));
                menu.OnDecision.Subscribe(index => skillMenuDrawer.InstallDisplayUpdate(index));
                menu.OnClose.Subscribe(_ => skillMenuDrawer.Open());
            });

            // Initial state: the init menu and the shop are hidden and the info text is empty
            // until a menu opens.
            initMenuDrawer.Close();
            infoDataDisplay.RemoveAll();
            shopMenuDrawer.Close();

            // ログウィンドウの初期化
            new FieldLogDrawer(logDisplay, logWindow.gameObject, eventExecutor.OnGenerateLog, stateManager.OnStateChange);
        }

        /// <summary>
        /// Filled once in Initialize and read on each OnMenuOpen and OnMenuReOpen.
        /// </summary>
        private Dictionary<MenuType, IMenuDrawer> menuDrawerPerType = new Dictionary<MenuType, IMenuDrawer>();

        [SerializeField] private AccesiblePointerViewer accesiblePointerViewer;
        [SerializeField] private RectTransform logWindow;
        [SerializeField] private TextStepDisplay logDisplay;
        // メニュードロワーの参照
        [SerializeField] private InitMenuDrawer initMenuDrawer;
        [SerializeField] private ItemMenuDrawer itemMenuDrawer;
        [SerializeField] private SkillMenuDrawer skillMenuDrawer;
        [SerializeField] private ApplicationMenuDrawer applicationMenuDrawer;
        [SerializeField] private CollectMenuDrawer collectMenuDrawer;
        [SerializeField] private SettingMenuDrawer settingMenuDrawer;
        [SerializeField] private ShopEventExecuter shopEventExecuter;
        [SerializeField] private ShopMenuDrawer shopMenuDrawer;
        // フィールド独自のコマンド表示の参照
        [SerializeField] EventExecutor eventExecutor;
        [SerializeField] private TextStepDisplay commandInfoDisplay;
        [SerializeField] private TextStepDisplay infoDataDisplay;
        [SerializeField] private Text pageText;
    }
}
