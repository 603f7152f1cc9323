/*
 * Holds a fragment count in a reactive property, so subscribers to OnChangeValue see every change.
 * Adding only works once the "EncountedInada" flag equals 1, and removing never takes the count
 * below zero.
 */
using System;
using UniRx;
using UnityEngine;

public class FragmentContainer
{
    public int Value => ValueProperty.Value;

    public IObservable<int> OnChangeValue => ValueProperty;

    private ReactiveProperty<int> ValueProperty = new ReactiveProperty<int>();

    public FragmentContainer(int value)
    {
        ValueProperty.Value = value;
    }

    /// <summary>
    /// 加算
    /// </summary>
    public void Add(int addValue)
    {
        // Until the flag is set, every addition is dropped. Checking the flag also registers it in
        // FlagManager with value 0 if it was never seen.
        if (!FlagUtility.IsEncountedInada)
        {
            return;
        }
        
        ValueProperty.Value += addValue;
    }

    /// <summary>
    /// 減算
    /// </summary>
    public void Remove(int removeValue)
    {
        // The result is clamped at zero: a value of 3 minus 5 gives 0, not -2.
        ValueProperty.Value = Mathf.Max(0, Value - removeValue);
    }
}
