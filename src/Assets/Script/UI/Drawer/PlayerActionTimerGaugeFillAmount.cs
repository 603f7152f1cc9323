/*
 * Publishes an action timer's progress as a reactive fill ratio, Value divided by Interval. It
 * refreshes only when Update is called.
 */
using System;
using UnityEngine;
using UniRx;

public class PlayerActionTimerGaugeFillAmount
{
    public IObservable<float> FillAmountProperty => fillAmountProperty;
    private ReactiveProperty<float> fillAmountProperty = new ReactiveProperty<float>();

    private ActionTimer actionTimer;

    public PlayerActionTimerGaugeFillAmount(ActionTimer actionTimer)
    {
        this.actionTimer = actionTimer;
    }

    public void Update()
    {
        // For example, a Value of 2 with an Interval of 4 publishes 0.5.
        fillAmountProperty.Value = actionTimer.Value / actionTimer.Interval;
    }
}
