/*
 * Adds the timer of each new state effect to the update list and drops that timer after it
 * elapses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

//常に監視して一定時間で状態異常効果を解除したいのでChecker
public class StateEffectTimerUpdater : TimerUpdater
{
    public StateEffectTimerUpdater(IEnumerable<IObservable<IStateEffect>> timerProvideEvents)
    {
        foreach (var observable in timerProvideEvents)
        {
            observable.Subscribe(value => { StateEffectTimerAdd(value.Timer); });
        }
    }

    private void StateEffectTimerAdd(AbstractTimer StateEffectTimer)
    {
        timers.Add(StateEffectTimer);   
        StateEffectTimer.OnElapse.Subscribe(_ =>
        {
            // The elapse fires inside the loop over timers in TimerUpdater.Update, so the timer is
            // only queued here; removing it at this point would change the list while the loop is
            // still running.
            removesTimers.Add(StateEffectTimer);    //Subscribeならば削除時にRemoveしておく
        });
    }
}
