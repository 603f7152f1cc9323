//戦闘の状態
public enum BattleState
{
    /// <summary>
    /// Numeric values follow the declared order, from WaitStart as 0 to ReturnField as 7.
    /// </summary>
    WaitStart,
    Default,
    SkillSelect,
    ItemSelect,
    TargetDeath,
    PlayerDeath,
    BattleFinish,
    ReturnField,
}
