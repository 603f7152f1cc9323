/*
 * Timeline control hook: when its clip starts it runs the assigned action, then plays a hit-slow
 * through the speed manager that lasts 0.1 s of real time. It does nothing until Initialize has
 * supplied an executer.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

public class ActionExecuteTrack : MonoBehaviour, ITimeControl
{
    private ActionExecuter actionExecuter;
    private BattleSpeedManager speedManager;

    public void Initialize(ActionExecuter actionExecuter, BattleSpeedManager speedManager)
    {
        this.actionExecuter = actionExecuter;
        this.speedManager = speedManager;
    }

    public void OnControlTimeStart()
    {
        if (actionExecuter == null)
        {
            return;
        }

        actionExecuter.Execute();

        // Cancels any running hit-slow and ends it before starting a new one, so a second hit
        // restarts the 0.1 s window instead of stacking.
        StopCoroutine("HitSlow");

        speedManager.FinishHitSlow();

        StartCoroutine("HitSlow");
    }

    public void OnControlTimeStop() { }

    public void SetTime(double time) { }

    private IEnumerator HitSlow()
    {
        speedManager.StartHitSlow();

        // Real time is used so the wait is not stretched by any change to time scale.
        yield return new WaitForSecondsRealtime(0.1f);

        speedManager.FinishHitSlow();
    }
}
