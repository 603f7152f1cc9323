/*
 * Minimal event contract: an event exposes only its EventCategory, through a read-only getter.
 */
using UnityEngine;

namespace Field.Event
{
    public interface IEventData
    {
        EventCategory Category { get; }
    }
}
