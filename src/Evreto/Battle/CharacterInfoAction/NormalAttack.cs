/// <summary>
/// 通常攻撃
/// </summary>
public class NormalAttack : IAction
{
    public ActionType Type => ActionType.NormalAttack;

    /// <summary>
    /// ダメージを与える
    /// </summary>
    /// <param name="actor"></param>
    public void Action(CharacterEntity actor)
    {
        // Only the actor is passed; the factor is fixed at 1f for every normal attack.
        DamageCalculator.Damage(actor, 1f);
    }

    public string InformText => "通常攻撃";

    public string DefaultResultText => "命中";
}
