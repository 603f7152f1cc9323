/*
 * Draws the shop: a product list built from the event's item ids, a detail panel for the
 * highlighted item, and the player's fragment balance. Init must run first to store the containers
 * and to redraw the balance whenever the shop executer reports a new value. Open must then supply
 * the shop's event data before UpdateDisplay or Decision is called.
 */
using Field.Event;
using Menu;
using UniRx;
using UnityEngine;

namespace Field
{
    /// <summary>
    /// ショップメニューの表示、制御を行う
    /// </summary>
    public class ShopMenuDrawer : MonoBehaviour
    {
        [SerializeField] private MasterItemDatabaseReader databaseReader;
        [SerializeField] private ShopEventExecuter eventExecuter;
        [SerializeField] private TextStepDisplay mainDisplay;
        [SerializeField] private TextStepDisplay fragmentDisplay;
        [SerializeField] private TextStepDisplay infoDisplay;
        private ShopEventData eventData;
        private ItemContainer itemContainer;
        private FragmentContainer fragmentContainer;
        public void Init(FragmentContainer fragmentContainer, ItemContainer itemContainer)
        {
            this.fragmentContainer = fragmentContainer;
            this.itemContainer = itemContainer;
            // Keeps the balance panel current after each change the executer reports.
            eventExecuter.OnUpdateFragment.Subscribe(value =>
            {
                fragmentDisplay.SetUp(TextPreset.TextFrameGenerate(TextPreset.FragmentText, value.ToString()));
            });
        }
        public void Close()
        {
            fragmentDisplay.gameObject.SetActive(false);
            mainDisplay.gameObject.SetActive(false);
            infoDisplay.gameObject.SetActive(false);
        }
        public void Decision(int index)
        {
            // A confirmed choice simply redraws the same entry, so the owned count shown is read
            // again from the item container.
            UpdateDisplay(index);
        }
        public void Open(ShopEventData eventData)
        {
            fragmentDisplay.gameObject.SetActive(true);
            mainDisplay.gameObject.SetActive(true);
            infoDisplay.gameObject.SetActive(true);
            fragmentDisplay.SetUp(TextPreset.TextFrameGenerate(TextPreset.FragmentText, fragmentContainer.Value.ToString()));
            this.eventData = eventData;
        }
        public void UpdateDisplay(int index)
        {
            // Products are paged six at a time; index must be within ProductItemIds.
            MenuUtility.GenerateMenuText(mainDisplay, eventData.ProductItemIds, 6, ProductText, index);
            var baseData = databaseReader.Read(eventData.ProductItemIds[index]).BaseData;
            // The detail text stacks the name with its cost, then the owned count, the recast time
            // in seconds and the two descriptions, one per line.
            var itemInfoText = baseData.Name + " " + baseData.FragmentCost.ToString() + TextPreset.FragmentUnitText + TextPreset.LinefeedCode;
            itemInfoText += TextPreset.TextFrameGenerate(TextPreset.ItemCountText, itemContainer.Count(baseData.Id).ToString()) + TextPreset.LinefeedCode;
            itemInfoText += TextPreset.TextFrameGenerate(TextPreset.RecastText, $"{baseData.RecastTime}s") + TextPreset.LinefeedCode;
            itemInfoText += baseData.Description + TextPreset.LinefeedCode;
            itemInfoText += baseData.BattleDescription + TextPreset.LinefeedCode;
            infoDisplay.SetUp(itemInfoText);
        }
        private string ProductText(int id)
        {
            var productData = databaseReader.Read(id).BaseData;
            // List entries read as the name, a colon, then the fragment cost.
            return productData.Name + ":" + productData.FragmentCost.ToString();
        }
    }
}
