/*
 * Coordinates the player's field menu. The top-level menu lists the entries in
 * MenuUtility.InitMenuOrder, and picking one runs the action registered for its MenuType. That
 * action builds the submenu, makes it CurrentMenu and announces it through OnMenuOpen. The item,
 * skill and setting submenus come from managers created in the constructor, while the collect menu
 * is built here. After a submenu opens, CloseMenuStandBy waits for it to close, makes any returned
 * menu current and raises OnMenuReOpen. InitialOpen must run before any submenu command because
 * those commands pass initMenu, which is null until then.
 */
using Menu;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Field
{
    public class PlayerFieldMenuManager
    {
        private PlayerFieldData data;
        private MenuGenerator menuGenerator;

        public IObservable<MenuType> OnMenuOpen => menuOpenSubject;
        public IObservable<MenuType> OnMenuReOpen => menuReOpenSubject;
        public BaseMenu CurrentMenu { get; private set; }

        public ItemMenuManager ItemMenuManager { get; private set; }
        public SkillMenuManager SkillMenuManager { get; private set; }

        public SettingMenuManager settingMenuManager { get; private set; }

        private BaseMenu initMenu;
        /// <summary>
        /// Every entry in InitMenuOrder must be a key here or the lookup throws; Application maps
        /// to null, so choosing it does nothing thanks to the null-conditional call.
        /// </summary>
        private Dictionary<MenuType, Action> initMenuActionPerType = new Dictionary<MenuType, Action>(); 

        private Subject<MenuType> menuOpenSubject = new Subject<MenuType>();
        private Subject<MenuType> menuReOpenSubject = new Subject<MenuType>();

        public PlayerFieldMenuManager(PlayerFieldData data, MenuGenerator menuGenerator, MasterItemDatabaseReader itemDatabaseReader,TitleSceneLoader titleSceneLoader)
        {
            this.data = data;
            this.menuGenerator = menuGenerator;

            initMenuActionPerType.Add(MenuType.Item, ItemMenuCommand);
            initMenuActionPerType.Add(MenuType.Skill, SkillMenuCommand);
            initMenuActionPerType.Add(MenuType.Collect, CollectMenuCommand);
            initMenuActionPerType.Add(MenuType.Application, null);
            initMenuActionPerType.Add(MenuType.Setting, SettingMenuCommand);

            ItemMenuManager = new ItemMenuManager(menuGenerator, data.ItemContainer, itemDatabaseReader, data.parameterData);
            SkillMenuManager = new SkillMenuManager(menuGenerator, data.SkillContainer);

            settingMenuManager = new SettingMenuManager(titleSceneLoader,menuGenerator);
        }

        public void InitialOpen()
        {
            // The selected index is turned into a MenuType through InitMenuOrder and then into its
            // registered action.
            initMenu = menuGenerator.GenerateCloseByCancelMenu(1, MenuUtility.InitMenuOrder.Count, (index) => { initMenuActionPerType[MenuUtility.InitMenuOrder[index]]?.Invoke(); }, Select);
            CurrentMenu = initMenu;
            menuOpenSubject.OnNext(MenuType.Init);
        }
        /// <summary>
        /// Select is passed as the top menu's second callback and is empty, so that callback has no
        /// effect.
        /// </summary>
        public void Select(int index)
        {
        }
        public void ItemMenuCommand()
        {
            CurrentMenu = ItemMenuManager.GenerateMenu(initMenu);
            CloseMenuStandBy();
            menuOpenSubject.OnNext(MenuType.Item);
        }

        public void SkillMenuCommand()
        {
            CurrentMenu = SkillMenuManager.GenerateMenu(initMenu);
            CloseMenuStandBy();
            menuOpenSubject.OnNext(MenuType.Skill);
        }

        public void CollectMenuCommand()
        {
            // Rows are Count / 4 + 1: 3 ids give 1 row and 8 ids give 3 rows.
            CurrentMenu = menuGenerator.GenerateCloseByCancelMenu(data.collectedDataIds.Count / 4 + 1, 4, (index) => { }, (index) => { },
                null, initMenu, data.collectedDataIds.Count);
            CloseMenuStandBy();
            menuOpenSubject.OnNext(MenuType.Collect);
        }

        public void SettingMenuCommand()
        {
            CurrentMenu = settingMenuManager.GenerateMenu(initMenu);
            CloseMenuStandBy();
            menuOpenSubject.OnNext(MenuType.Setting);
        }

        private void CloseMenuStandBy()
        {
            // Closes that yield null are ignored; a returned menu becomes current.
            CurrentMenu.OnClose.Where(menu => menu != null).Subscribe(menu =>
              {
                  CurrentMenu = menu;
                  // The reopen event always reports MenuType.Init, whichever submenu was closed.
                  menuReOpenSubject.OnNext(MenuType.Init);
              });
        }
    }
}
