/*
 * Places an enemy on the field from its parameters and offers that parameter as a single-step,
 * always hittable event for the hit detector.
 */
using UnityEngine;

namespace Field.Event
{
    public class EnemyPropController : MonoBehaviour,IHitEventTrigger
    {
        public EnemyPropParameter Parameter { get; private set; }
        public IEventData[] EventDatas => new IEventData[] { Parameter };

        public bool IsHittable => true;

        public void Initialize(EnemyPropParameter parameter)
        {
            Parameter = parameter;
            transform.position = parameter.Position;
        }
    }
}
