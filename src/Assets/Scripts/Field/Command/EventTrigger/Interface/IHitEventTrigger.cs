/*
 * A trigger that reports whether it is hittable and which events it carries.
 */
using UnityEngine;

namespace Field.Event
{
    public interface IHitEventTrigger
    {
        bool IsHittable { get; }
        IEventData[] EventDatas { get; }
    }
}
