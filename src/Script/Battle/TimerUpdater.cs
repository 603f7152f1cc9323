/*
 * Updates every registered timer once per call, then removes the timers that were queued in
 * removesTimers during that pass.
 */
using System.Collections.Generic;
using UnityEngine;

//タイマーの更新を行う
public class TimerUpdater
{
    protected List<AbstractTimer> timers = new List<AbstractTimer>();
    protected List<AbstractTimer> removesTimers = new List<AbstractTimer>();

    public void Update()
    {
        foreach (var timer in timers)
        {
            timer.Update();
        }

        // Removal happens after the loop because timers may queue themselves while it runs.
        if (removesTimers.Count < 1) return;

        foreach (var removes in removesTimers)
        {
            timers.Remove(removes);
        }
        removesTimers.Clear();
    }
}
