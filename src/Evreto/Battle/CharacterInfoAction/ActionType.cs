/// <summary>
/// 行動の種類
/// </summary>
public enum ActionType
{
    NormalAttack,
    Skill,
    Item,
    Parry,
    ParryFail,
    Invalid,
}
