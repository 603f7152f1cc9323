/*
 * Holds an NPC's event entities and chooses which events run from the current flag state.
 */
using System.Linq;
using UnityEngine;

namespace Field.Event
{
    /// <summary>
    /// フラグによって変わるNPCのイベント
    /// </summary>
    [CreateAssetMenu(fileName = "NpcData", menuName = "EventSetting / NpcData")]
    public class NpcData : ScriptableObject
    {
        /// <summary>
        /// Order is priority: the first executable entity wins, and First throws
        /// InvalidOperationException when none is executable.
        /// </summary>
        [SerializeField] private EventEntity[] eventEntities;

        /// <summary>
        /// 実行できる最初のイベント
        /// </summary>
        public IEventData[] CurrentEventDatas => eventEntities.First(entity => entity.IsExecutable).EventDatas;
    }
}
