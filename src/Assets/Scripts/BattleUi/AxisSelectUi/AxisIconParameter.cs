/*
 * Base data source for an axis icon: subclasses supply IsSettable, fillAmount and OnSet, and
 * Update polls the first two into observable properties.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.Events;

public abstract class AxisIconParameter 
{

    ReactiveProperty<bool> isSettableProperty = new ReactiveProperty<bool>();
    public Func<bool> IsSettable { get; protected set; }
    public IObservable<bool> OnChangeSettable => isSettableProperty;

    ReactiveProperty<float> fillAmountProperty = new ReactiveProperty<float>();
    public abstract float fillAmount { get; }

    public IObservable<float> OnChangeFillAmount => fillAmountProperty;

    public IObservable<Unit> OnSet { get; protected set; }

    /// <summary>
    /// Call every frame after IsSettable is assigned; the UniRx properties notify only when the
    /// value changes.
    /// </summary>
    public virtual void Update()
    {
        isSettableProperty.Value = IsSettable();
        fillAmountProperty.Value = fillAmount;
    }

}
