/*
 * Provides an encounter event's data: an enemy parameter for the configured enemy id.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EncountEventSetting", menuName = "EventSetting / Encount", order = 3)]
public class EncountEventSetting : Field.Event.AbstractNpcEventSetting
{
    [SerializeField] int targetEnemyDataId;

    private Field.EnemyPropParameter parameter;
    public override Field.Event.IEventData EventData
    {
        get
        {
            // The parameter is built on the first access and then reused. Changing
            // targetEnemyDataId afterwards has no effect on it.
            if (parameter == null)
            {
                parameter = new Field.EnemyPropParameter(
                    999, targetEnemyDataId, Vector3.zero);
            }

            return parameter;
        }
    }
}
