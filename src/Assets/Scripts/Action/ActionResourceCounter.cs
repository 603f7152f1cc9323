/*
 * Holds a reactive count, clamped to 0–5, that rises by one on each tick of the given observable
 * and is spent through CountDown.
 */
using System;
using UniRx;
using UnityEngine;

public class ActionResourceCounter
{
    private const int MAXVALUE = 5;
    public IReadOnlyReactiveProperty<int> Count => count;

    private ReactiveProperty<int> count = new ReactiveProperty<int>();

    public ActionResourceCounter(IObservable<Unit> OnTimerElapse)
    {
        OnTimerElapse.Subscribe((_) =>
        {
            CountUp();
        });
    }

    private void CountUp()
    {
        count.Value = Mathf.Min(count.Value + 1, MAXVALUE);
    }

    public void CountDown(int downValue)
    {
        // Spending more than is held floors at zero, e.g. 2 minus 3 gives 0.
        count.Value = Mathf.Max(count.Value - downValue, 0);
    }
}
