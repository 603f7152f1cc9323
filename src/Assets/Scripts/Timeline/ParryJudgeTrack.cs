/*
 * Timeline control hook that makes the span of its clip the parry window: clip start opens it and
 * clip stop closes it on the assigned observer.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

public class ParryJudgeTrack : MonoBehaviour, ITimeControl
{
    private ActionStateObserver actionStateObserver;

    public void Initialize(ActionStateObserver actionStateObserver)
    {
        this.actionStateObserver = actionStateObserver;
    }

    public void OnControlTimeStart()
    {
        // Both callbacks are skipped until Initialize has supplied an observer.
        if (actionStateObserver == null)
        {
            return;
        }
        actionStateObserver.StartParrySuccessTime();
    }

    public void OnControlTimeStop()
    {
        if (actionStateObserver == null)
        {
            return;
        }
        actionStateObserver.FinishParrySuccessTime();
    }

    public void SetTime(double time) { }
}
