/*
 * Tracks HP clamped to the range 0 to MaxValue and reports damage, healing and death through
 * subjects.
 */
using System;
using UniRx;
using UnityEngine;

public class HpEntity
{
    public int Value { get; private set; }

    public int MaxValue { get; private set; }

    Subject<int> damageSubject = new Subject<int>();
    public IObservable<int> OnDamage => damageSubject;

    Subject<int> healSubject = new Subject<int>();
    public IObservable<int> OnHeal => healSubject;

    Subject<Unit> deathSubject = new Subject<Unit>();
    public IObservable<Unit> OnDeath => deathSubject;

    public HpEntity(int value, int maxValue)
    {
        Value = value;
        MaxValue = maxValue;
    }

    public void Damage(int damagePoint)
    {
        //HPが０なら死ぬ
        if (Value == 0)
        {
            // Death fires only on a hit taken at 0 HP; the hit that brings HP down to 0 sends
            // OnDamage, not OnDeath.
            deathSubject.OnNext(Unit.Default);
            return;
        }

        Value = Mathf.Max(0, Value - damagePoint);

        // Reports the requested amount, not the HP actually lost; for example, 5 HP hit for 8 goes
        // to 0 but emits 8.
        damageSubject.OnNext(damagePoint);
    }

    public void Heal(int healPoint)
    {
        Value = Mathf.Min(MaxValue, Value + healPoint);

        // Also the requested amount; at 95 of 100 HP, healing 10 gives 100 and emits 10.
        healSubject.OnNext(healPoint);
    }

    public void FullHeal()
    {
        // No OnHeal notification is sent.
        Value = MaxValue;
    }
}
