/*
 * Shop event data carrying the item ids offered for sale, with the Shop category.
 */
namespace Field.Event
{
    public class ShopEventData : IEventData
    {
        public EventCategory Category => EventCategory.Shop;
        public int[] ProductItemIds { get; private set; }

        public ShopEventData(int[] productItemIds)
        {
            ProductItemIds = productItemIds;
        }
    }
}
