/*
 * Event asset that moves the player to targetPos on the stage nextStageId.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MoveEventSetting", menuName = "EventSetting / Move", order = 1)]
public class MoveEventSetting : Field.Event.AbstractNpcEventSetting
{
    [SerializeField] Vector3 targetPos;
    [SerializeField] int nextStageId;

    private Field.Event.MoveEventData data;
    public override Field.Event.IEventData EventData
    {
        get
        {
            // The data is built on first access and reused after that; later field changes are not
            // seen.
            if (data == null)
            {
                data = new Field.Event.MoveEventData(targetPos, nextStageId);
            }

            return data;
        }
    }
}
