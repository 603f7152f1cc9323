/*
 * Publishes the event list of a hit trigger that enters this object's trigger collider. It ignores
 * colliders without an IHitEventTrigger and triggers that report themselves not hittable.
 * EventExecutor subscribes and starts the sequence.
 */
using System;
using UniRx;
using UnityEngine;

namespace Field.Event
{
    public class HitEventDetector: MonoBehaviour
    {
        Subject<IEventData[]> detectEventSubject = new Subject<IEventData[]>();
        public IObservable<IEventData[]> OnDetectEvent => detectEventSubject;

        private void OnTriggerEnter(Collider collision)
        {
            var hitEvent = collision.gameObject.GetComponent<IHitEventTrigger>();
            if (hitEvent == null) return;
            if (!hitEvent.IsHittable) return;
            detectEventSubject.OnNext(hitEvent.EventDatas);
        }
    }
}
