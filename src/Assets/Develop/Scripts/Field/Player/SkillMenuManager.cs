/*
 * Builds the skill menu from the owned skills; selecting one opens an eight-slot menu whose choice
 * installs that skill into the picked slot. The slot menu is published through OnStartToiInstall
 * rather than returned.
 */
using Menu;
using System;
using UniRx;
using UnityEngine;

namespace Field
{
    public class SkillMenuManager
    {
        private MenuGenerator menuGenerator;
        private SkillContainer container;
        private BaseMenu skillSelectMenu;

        private Subject<BaseMenu> startToInstallSubject = new Subject<BaseMenu>();
        public IObservable<BaseMenu> OnStartToiInstall => startToInstallSubject;

        public SkillMenuManager(MenuGenerator menuGenerator, SkillContainer container)
        {
            this.menuGenerator = menuGenerator;
            this.container = container;
        }

        public BaseMenu GenerateMenu(BaseMenu initMenu)
        {
            var skillCount = container.PossessionSkillIds.Count;
            // Rows are the skill count divided by 4, rounded up, with 4 columns: 9 skills give 3
            // rows and 8 give 2.
            skillSelectMenu = menuGenerator.GenerateCloseByCancelMenu(skillCount % 4 == 0 ? skillCount / 4 : skillCount / 4 + 1, 4, (index) => { StartToInstall(index); } , (index) => { },
                 null, initMenu, skillCount);
            return skillSelectMenu;
        }

        public void StartToInstall(int possessionIndex)
        {
            // possessionIndex is captured for the slot choice, and skillSelectMenu is passed on,
            // so GenerateMenu must run first.
            var closableMenu =  menuGenerator.GenerateAllClosableMenu(1,8, (installIndex) => { container.Install(possessionIndex, installIndex); }, (installIndex) => { }, skillSelectMenu);
            startToInstallSubject.OnNext(closableMenu);
        }
    }
}
