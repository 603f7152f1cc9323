/*
 * Builds the settings menu: a single-entry menu whose selection returns to the title through
 * TitleSceneLoader, with initMenu passed to the generator. The built menu is kept and returned.
 */
using Menu;

namespace Field
{
    public class SettingMenuManager
    {
        private TitleSceneLoader titleSceneLoader;
        private MenuGenerator menuGenerator;
        private BaseMenu settingCommandMenu;

        public SettingMenuManager(TitleSceneLoader titleSceneLoader,MenuGenerator menuGenerator)
        {
            this.titleSceneLoader = titleSceneLoader;
            this.menuGenerator = menuGenerator;
        }

        public BaseMenu GenerateMenu(BaseMenu initMenu)
        {
            settingCommandMenu = menuGenerator.GenerateCloseByCancelMenu(1, 1, (index) => { titleSceneLoader.ReturnTitle(); }, (index) => { }, null, initMenu, 1); 
            return settingCommandMenu;
        }
    }
}
