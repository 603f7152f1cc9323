/*
 * Describes an approachable map object: its position, a distance and access check against a player
 * position, and its events.
 */
using UnityEngine;
using Field.Event;

namespace Field
{
    /// <summary>マップに配置されている接近可能なもの</summary>
    public interface IAccessibleProp
    {
        Vector3 Position { get; }
        float Distance(Vector3 playerPos);
        bool IsAccessible(Vector3 playerPos);
        IEventData[] AccessEventDatas { get; }
    }
}
