/*
 * Builds the field item menu: a four-column grid of possessed items and, for a chosen item, a
 * one-row command menu. Heal items get a use command at index 0 followed by install slots, and
 * other items get install slots only, so install indices shift by one for heal items. Command
 * menus are published through OnStartToiInstall for the caller to display. Healing writes directly
 * to the shared player parameter data.
 */
using Menu;
using System;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Field
{
    public class ItemMenuManager
    {
        private MenuGenerator menuGenerator;
        private BaseMenu itemSelectMenu;
        private ItemContainer itemContainer;
        private MasterItemDatabaseReader itemDatabaseReader;
        private PlayerParameterData parameterData;

        Subject<BaseMenu> startToInstallSubject = new Subject<BaseMenu>();
        public IObservable<BaseMenu> OnStartToiInstall => startToInstallSubject;

        public ItemMenuManager(MenuGenerator menuGenerator, ItemContainer itemContainer, MasterItemDatabaseReader itemDatabaseReader, PlayerParameterData parameterData)
        {
            this.menuGenerator = menuGenerator;
            this.itemContainer = itemContainer;
            this.itemDatabaseReader = itemDatabaseReader;
            this.parameterData = parameterData;
        }

        public BaseMenu GenerateMenu(BaseMenu initMenu)
        {
            var itemCount = itemContainer.PossessionItems.Count;
            // The row count is the ceiling of itemCount / 4: 8 items give 2 rows, 9 items give 3,
            // and 0 items give 0.
            itemSelectMenu = menuGenerator.GenerateCloseByCancelMenu(itemCount % 4 == 0 ? itemCount / 4 : itemCount / 4 + 1, 4, (index) => { StartToItemCommand(index); }, (index) => { },
                 null, initMenu, itemCount);
            return itemSelectMenu;
        }

        private void StartToItemCommand(int possessionIndex)
        {
            // Heal detection reads the item's master data through its possession index.
            bool isHealItem = SkillEffectGenerator.IsContainTargetEffect(SkillEffectType.Heal,TargetItemData(possessionIndex).EffectDatas);
            // Heal items get 5 columns (use plus 4 install slots) and other items get 4.
            var closableMenu = menuGenerator.GenerateAllClosableMenu(1, isHealItem ? 5 : 4, (index) => {
                if (isHealItem)
                {
                    ItemCommand(index, possessionIndex);
                }
                else
                {
                    itemContainer.Install(possessionIndex, index);
                }
            }, (installIndex) => { }, itemSelectMenu);
            startToInstallSubject.OnNext(closableMenu);
        }

        private void ItemCommand(int index,int possessionIndex)
        {
            if (index == 0)
            {
                // Choosing use on an empty stack does nothing.
                if (itemContainer.PossessionItems[possessionIndex].IsEmpty) return;
                // This path is reached only for items detected as heal items, so First finds a
                // Heal effect.
                var heal = SkillEffectGenerator.Generate(TargetItemData(possessionIndex).EffectDatas).First(effect => effect is Heal) as Heal;
                // Example: MaxHp 100, CurrentHp 70, HealRate 0.5 gives 70 + 50 = 120, which is
                // capped to 100; the int cast drops any fraction.
                parameterData.CurrentHp = (int)Mathf.Min(parameterData.MaxHp, parameterData.CurrentHp + parameterData.MaxHp * heal.HealRate);
                itemContainer.PossessionItems[possessionIndex].Remove(1);
            }
            else
            {
                // Heal-item indices 1 to 4 map to install slots 0 to 3.
                itemContainer.Install(possessionIndex, index - 1);
            }
        }

        private MasterItemData TargetItemData(int possessionIndex)
        {
            ItemInfo itemInfo = itemContainer.PossessionItems[possessionIndex];
            return itemDatabaseReader.Read(itemInfo.Id);
        }
    }
}
