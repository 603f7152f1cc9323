/*
 * Animates an HP bar. CurrentfillAmount jumps to the new ratio on each damage or heal event.
 * Update, which must be called every frame, moves the published FillAmountProperty toward it at a
 * rate that covers the latest change in 0.15 seconds.
 */
using System;
using UniRx;
using UnityEngine;

public class HpUiParameter
{
    public float CurrentfillAmount { get; private set; }

    public IReadOnlyReactiveProperty<float> FillAmountProperty => fillAmountProperty;
    private ReactiveProperty<float> fillAmountProperty = new ReactiveProperty<float>();

    private float changeValuePerSecond;
    private const float drawSecond = 0.15f;

    public HpUiParameter(HpEntity playerHp)
    {
        fillAmountProperty.Value = (float)playerHp.Value / playerHp.MaxValue;
        CurrentfillAmount = fillAmountProperty.Value;

        playerHp.OnDamage.Subscribe(damageValue =>
        {
            CurrentfillAmount = Mathf.Max(0, CurrentfillAmount - damageValue / (float)playerHp.MaxValue);
            // With max HP 200 and 50 damage, the target drops by 0.25 and the rate is 0.25 / 0.15,
            // about 1.67 per second.
            changeValuePerSecond = damageValue / (float)playerHp.MaxValue / drawSecond;
        });

        playerHp.OnHeal.Subscribe(healValue =>
        {
            CurrentfillAmount = Mathf.Min(1, CurrentfillAmount + healValue / (float)playerHp.MaxValue);
            changeValuePerSecond = healValue / (float)playerHp.MaxValue / drawSecond;
        });
    }

    public void Update()
    {
        if (CurrentfillAmount < fillAmountProperty.Value)
        {
            // Clamping to the target stops the bar from overshooting, and unscaled time keeps it
            // moving while the time scale is zero.
            fillAmountProperty.Value = Mathf.Max(CurrentfillAmount, fillAmountProperty.Value - changeValuePerSecond * Time.unscaledDeltaTime);
        }
        else if (CurrentfillAmount > fillAmountProperty.Value)
        {
            fillAmountProperty.Value = Mathf.Min(CurrentfillAmount, fillAmountProperty.Value + changeValuePerSecond * Time.unscaledDeltaTime);
        }
    }
}
