/*
 * Base timer whose Value grows by AddPerSecond per scaled second until it reaches Interval, with
 * each change published through OnChangeValue. The owner must call Update every frame. Subclasses
 * raise OnElapse through the protected subject.
 */
using System;
using UniRx;
using UnityEngine;

public abstract class AbstractTimer
{
    public abstract float Interval { get; }
    protected abstract float AddPerSecond { get; }

    public float Value
    {
        get { return ValueProperty.Value; }
    }

    public IObservable<float> OnChangeValue => ValueProperty;
    public bool IsElapsed => Value >= Interval;
    public IObservable<Unit> OnElapse => elapseSubject;

    private ReactiveProperty<float> ValueProperty = new ReactiveProperty<float>();
    protected Subject<Unit> elapseSubject = new Subject<Unit>();

    public virtual void Update()
    {
        if (IsElapsed) return;

        // The last step can overshoot, so Value may end a little above Interval; with 1 per second
        // and Interval 3, it stops after about three seconds.
        ValueProperty.Value += AddPerSecond * Time.deltaTime;
    }

    public void Reset()
    {
        ValueProperty.Value = 0;
    }

    public void Skip()
    {
        // Setting Value to Interval makes IsElapsed true at once, so later Update calls add
        // nothing.
        ValueProperty.Value = Interval;
    }
}
