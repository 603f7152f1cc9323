/*
 * Receives timeline notifications and republishes each BattleCutPauseMarker's pause state as a
 * string stream, ignoring every other kind of notification.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

public class BattleCutPauseReceiver : MonoBehaviour, INotificationReceiver
{
    private PropertyName beforeMarkerId;

    private Subject<string> cutPauseSubject = new Subject<string>();

    public IObservable<string> OnCutPause => cutPauseSubject;

    public void OnNotify(Playable origin, INotification notification, object context)
    {
        var marker = notification as BattleCutPauseMarker;
        if (marker == null)
        {
            return;
        }

        var currentId = marker.id;
        // Drops a marker whose id equals the last one seen, so the same marker notifying twice in
        // a row emits only once.
        if (currentId == beforeMarkerId)
        {
            return;
        }

        beforeMarkerId = currentId;

        cutPauseSubject.OnNext(marker.PauseState);
    }
}
