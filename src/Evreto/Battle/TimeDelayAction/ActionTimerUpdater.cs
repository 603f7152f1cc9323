/*
 * Registers the given action timers into the inherited timer collection once, at construction.
 */
using System.Collections.Generic;

/// <summary>
/// 行動用Timerをアップデートする
/// </summary>
public class ActionTimerUpdater : TimerUpdater
{
    public ActionTimerUpdater(IEnumerable<AbstractTimer> actionTimers)
    {
        foreach (var timer in actionTimers)
        {
            timers.Add(timer);
        }
    }
}
