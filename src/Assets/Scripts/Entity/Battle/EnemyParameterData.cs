/*
 * Inspector-edited enemy stats exposed through the shared character-parameter interface.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EnemyParameterData : ICharacterParameterData
{
    [SerializeField]
    private int maxHp;
    [SerializeField]
    private int power;
    [SerializeField]
    private int defence;
    [SerializeField]
    private int speed;
    [SerializeField]
    private int accuracy;
    [SerializeField]
    private int[] skillIds;

    /// <summary>
    /// Fixed as Enemy so interface consumers can tell this data from other character kinds.
    /// </summary>
    public CharacterType Type => CharacterType.Enemy;

    public int MaxHp => maxHp;

    /// <summary>
    /// Returns the maximum, so an enemy built from this data starts at full health.
    /// </summary>
    public int CurrentHp => maxHp;

    public int Power => power;

    public int Defense => defence;

    public int Speed => speed;

    public int Accuracy => accuracy;

    public IEnumerable<int> SkillIds => skillIds;
}
