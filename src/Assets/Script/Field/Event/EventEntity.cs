/*
 * Pairs an event condition with the NPC event settings it runs. IsExecutable is true only when
 * every condition flag matches the value stored in FlagManager.
 */
using System.Linq;
using UnityEngine;

[System.Serializable]
public class EventEntity
{
    [SerializeField] private EventCondition condition;
    [SerializeField] private Field.Event.AbstractNpcEventSetting[] eventSettings;

    public Field.Event.AbstractNpcEventSetting[] EventSettings => eventSettings;
    /// <summary>
    /// This builds a new array from each setting's EventData on every access.
    /// </summary>
    public Field.Event.IEventData[] EventDatas => eventSettings.Select(setting => setting.EventData).ToArray();

    public bool IsExecutable
    {
        get
        {
            // An empty flag list makes the event executable. Checking stops at the first mismatch,
            // and each check registers unknown keys in FlagManager with value 0.
            foreach (Flag flag in condition.Flags)
            {
                if (!SingletonMonoBehaviour<FlagManager>.Instance.IsFlagged(flag))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
