/*
 * Fills the base timer list once from the given recast timers; none of them is ever queued for
 * removal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RecastTimerUpdater : TimerUpdater
{
    public RecastTimerUpdater(IEnumerable<RecastTimer> timers)
    {
        foreach (var timer in timers)
        {
            this.timers.Add(timer);
        }
    }
}
