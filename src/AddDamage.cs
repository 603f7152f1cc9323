/*
 * Attack skill effect that passes its stored rate to DamageCalculator, which then damages the
 * actor's current target.
 */
using UnityEngine;

public class AddDamage : ISkillEffect
{
    private float attackRate;
    public string ResultSentence => "Hit";

    public SkillEffectType Type => SkillEffectType.Attack;

    public AddDamage(float attackRate)
    {
        this.attackRate = attackRate;
    }

    public void Effect(CharacterEntity actor)
    {
        DamageCalculator.Damage(actor,attackRate);
    }
}
