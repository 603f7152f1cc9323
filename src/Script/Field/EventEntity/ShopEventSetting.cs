/*
 * Event asset for a shop that sells the listed item ids.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShopEventSetting", menuName = "EventSetting / Shop", order = 5)]
public class ShopEventSetting : Field.Event.AbstractNpcEventSetting
{
    [SerializeField] int[] productItemIds;

    private Field.Event.ShopEventData data;
    public override Field.Event.IEventData EventData
    {
        get
        {
            // The data is built on first access and reused after that; later field changes are not
            // seen.
            if (data == null)
            {
                data = new Field.Event.ShopEventData(productItemIds);
            }

            return data;
        }
    }
}
