/*
 * Event asset that sets the flag named by targetKey to value.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "FlagChangeEventSetting", menuName = "EventSetting / FlagChange", order = 4)]
public class FlagChangeEventSetting : Field.Event.AbstractNpcEventSetting
{
    [SerializeField] string targetKey;
    [SerializeField] int value;

    private Field.Event.FlagChangeEventData data;
    public override Field.Event.IEventData EventData
    {
        get
        {
            // The data is built on first access and reused after that; later field changes are not
            // seen.
            if (data == null)
            {
                data = new Field.Event.FlagChangeEventData(targetKey, value);
            }

            return data;
        }
    }
}
