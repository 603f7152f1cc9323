/*
 * Serializable snapshot of the player's parameters, read-only through ICharacterParameterData. Its
 * values come only from serialized fields, so CurrentHp cannot change after loading.
 */
using System.Collections.Generic;
using UnityEngine;




/// <summary>
/// バトルに遷移する際にPlayerのパラメータを格納する、serializeできるTemporaryDataのデータ型
/// </summary>
[System.Serializable]
public class TemporaryPlayerBattleParameterData : ICharacterParameterData
{
    [SerializeField]
    int maxHp;
    [SerializeField]
    int currentHp;
    [SerializeField]
    int power;
    [SerializeField]
    int defence;
    [SerializeField]
    int speed;
    [SerializeField]
    int accuracy;
    [SerializeField]
    int[] skillIds;

    public CharacterType Type => CharacterType.Player;

    public int MaxHp => maxHp;

    public int CurrentHp => currentHp;

    public int Power => power;

    /// <summary>
    /// Exposes the serialized defence field under the interface name Defense.
    /// </summary>
    public int Defense => defence;

    public int Speed => speed;

    public int Accuracy => accuracy;

    /// <summary>
    /// Returns the serialized array itself as the enumerable.
    /// </summary>
    public IEnumerable<int> SkillIds => skillIds;
}
