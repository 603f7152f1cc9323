/*
 * Holds the player's battle parameters, keeping current HP in a ReactiveProperty so listeners are
 * notified through OnChangeCurrentHp. One constructor takes an explicit current HP; the other
 * starts the player at full HP.
 */
using System;
using System.Collections.Generic;
using UniRx;

public class PlayerParameterData : ICharacterParameterData
{
    public CharacterType Type => CharacterType.Player;
    public int MaxHp { get; private set; }

    /// <summary>
    /// A UniRx ReactiveProperty only notifies when the value actually changes, so setting the same
    /// HP again emits nothing.
    /// </summary>
    ReactiveProperty<int> CurrentHpProperty = new ReactiveProperty<int>();
    public IObservable<int> OnChangeCurrentHp => CurrentHpProperty;
    public int CurrentHp
    {
        get
        {
            return CurrentHpProperty.Value;
        }
        set
        {
            CurrentHpProperty.Value = value;
        }
    }

    public int Power { get; private set; }
    public int Defense { get; private set; }
    public int Speed { get; private set; }
    public int Accuracy { get; private set; }

    public IEnumerable<int> SkillIds { get; private set; }

    public PlayerParameterData(int maxHp, int currentHp, int power, int defense, int speed, int accuracy, IEnumerable<int> skillIds)
    {
        MaxHp = maxHp;
        // Set through the property, so the value goes into CurrentHpProperty rather than a plain
        // field.
        CurrentHp = currentHp;
        Power = power;
        Defense = defense;
        Speed = speed;
        Accuracy = accuracy;
        // Keeps the caller's enumerable reference as given.
        SkillIds = skillIds;
    }

    /// <summary>
    /// 現在のHpをMaxにした初期値
    /// </summary>
    /// <param name="maxHp"></param>
    /// <param name="power"></param>
    /// <param name="defense"></param>
    /// <param name="speed"></param>
    /// <param name="accuracy"></param>
    /// <param name="skillIds"></param>
    public PlayerParameterData(int maxHp, int power, int defense, int speed, int accuracy, IEnumerable<int> skillIds)
    {
        MaxHp = maxHp;
        // Current HP starts equal to maxHp; for example, maxHp 120 gives CurrentHp 120.
        CurrentHp = maxHp;
        Power = power;
        Defense = defense;
        Speed = speed;
        Accuracy = accuracy;
        SkillIds = skillIds;
    }
}
