/*
 * Skill effect that restores the actor's own HP by a fraction of its maximum.
 */
using UnityEngine;

public class Heal : ISkillEffect
{
    public float HealRate { get; private set; }

    public Heal(float healRate)
    {
        // Capped at 1, so a rate of 1.5 heals the same amount as a rate of 1.
        HealRate = Mathf.Min(healRate, 1);
    }

    public SkillEffectType Type => SkillEffectType.Heal;
    public string ResultSentence => "Heal";

    public void Effect(CharacterEntity Actor)
    {
        Actor.Parameter.Hp.Heal((int)(Actor.Parameter.Hp.MaxValue * HealRate));
    }
}
