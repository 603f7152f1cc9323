/*
 * Values read to build a character: type, HP, combat stats and skill ids.
 */
using System.Collections.Generic;

/// <summary>
/// キャラクター生成に使うパラメータのデータ
/// </summary>
public interface ICharacterParameterData
{
    CharacterType Type { get; }
    int MaxHp { get; }
    int CurrentHp { get; }
    int Power { get; }
    int Defense { get; }
    int Speed { get; }
    int Accuracy { get; }
    IEnumerable<int> SkillIds { get; }
}
