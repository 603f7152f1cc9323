/*
 * Holds where a Move step places the player and which stage ID MoveEventExecutor switches to.
 */
using UnityEngine;

namespace Field.Event
{
    public class MoveEventData : IEventData
    {
        public EventCategory Category => EventCategory.Move;

        public Vector3 TargetPos { get; private set; }
        public int NextStageId { get; private set; }

        public MoveEventData(Vector3 targetPos,int nextStageId)
        {
            TargetPos = targetPos;
            NextStageId = nextStageId;
        }
    }
}
