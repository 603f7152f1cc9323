//スキル効果の種類（データの番号順）
public enum SkillEffectType
{
    /// <summary>
    /// Attack is 0, ParameterChange is 1 and Heal is 2, matching the data numbers.
    /// </summary>
    Attack,
    ParameterChange,
    Heal,
}
