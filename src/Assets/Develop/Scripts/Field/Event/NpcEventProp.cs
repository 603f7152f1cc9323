/*
 * An NPC or object the player can talk to within reach; its events come from its NpcData.
 */
using UnityEngine;

namespace Field.Event
{
    /// <summary>
    /// 近づいて決定で話しかけるNPCや物
    /// </summary>
    public class NpcEventProp : MonoBehaviour, IAccessibleProp
    {
        [SerializeField] private NpcData data;
        /// <summary>
        /// The serialized value replaces this default, so props built from JSON can set their own
        /// reach.
        /// </summary>
        [SerializeField] private float accessibleDistance = 1f;

        public Vector3 Position => transform.position;
        public float Distance(Vector3 playerPos) => Vector3.Distance(Position, playerPos);
        /// <summary>
        /// Inclusive: a player exactly accessibleDistance away counts as in reach.
        /// </summary>
        public bool IsAccessible(Vector3 playerPos) => Distance(playerPos) <= accessibleDistance;
        /// <summary>
        /// Read through NpcData on every access, so the result follows the current flags.
        /// </summary>
        public IEventData[] AccessEventDatas => data.CurrentEventDatas;
    }
}
