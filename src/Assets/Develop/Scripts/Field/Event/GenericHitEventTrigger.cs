/*
 * A hit trigger whose events come from its NPC data; it fires only while any listed flag is set,
 * so an empty flag list never fires.
 */
using System.Linq;
using UnityEngine;

namespace Field.Event
{
    public class GenericHitEventTrigger : MonoBehaviour,IHitEventTrigger
    {
        [SerializeField]
        private Flag[] hittableFlags;
        [SerializeField]
        private NpcData data;

        public bool IsHittable => hittableFlags.Any(flag => SingletonMonoBehaviour<FlagManager>.Instance.IsFlagged(flag));
        public IEventData[] EventDatas => data.CurrentEventDatas;
    }
}
