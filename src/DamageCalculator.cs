/*
 * Computes attack damage as the actor's effect-adjusted power times a rate, minus the target's
 * effect-adjusted defence, and applies it to the target's HP.
 */
using UnityEngine;

public class DamageCalculator : MonoBehaviour
{
    /// <summary>
    /// Example: power 10, rate 1.5 and defence 12 give (int)(15 - 12) = 3; with defence 20 the
    /// result is -5, which is raised to the minimum of 1.
    /// </summary>
    public static void Damage(CharacterEntity actor,float damageRate)
    {
        //(自分の攻撃 * 倍率 - 相手の防御) = 相手に与えるダメージ 最低1
        int damage = Mathf.Max(1, (int)(DamageBasic(actor) * damageRate - ProtectValue(actor.Target)));
        actor.Target.Parameter.Hp.Damage(damage);
    }

    //攻撃についての計算
    private static int DamageBasic(CharacterEntity actor)
    {
        var effects = actor.StateEffectManager.SearchParameterChangeEffects(ParameterType.Power);
        return EffectedParameterCulculator.Culculate(actor.Parameter.Power,effects);
    }

    //防御についての計算
    private static int ProtectValue(CharacterEntity target)
    {
        var effects = target.StateEffectManager.SearchParameterChangeEffects(ParameterType.Defence);
        return EffectedParameterCulculator.Culculate(target.Parameter.Defense, effects);
    }
}
