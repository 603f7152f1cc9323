/*
 * The prop used when nothing is near: never accessible and with no events.
 */
using UnityEngine;

namespace Field.Event
{
    /// <summary>
    /// 近くに何もない時の接近物
    /// </summary>
    public class NullEventProp : IAccessibleProp
    {
        public Vector3 Position => Vector3.zero;
        /// <summary>
        /// float.MaxValue, so any real prop compares as nearer.
        /// </summary>
        public float Distance(Vector3 playerPos) => float.MaxValue;
        public bool IsAccessible(Vector3 playerPos) => false;
        /// <summary>
        /// A new empty array is returned on each read.
        /// </summary>
        public IEventData[] AccessEventDatas => new IEventData[0];
    }
}
