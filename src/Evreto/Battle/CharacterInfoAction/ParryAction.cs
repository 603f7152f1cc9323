/*
 * A successful parry applies a speed ParameterChange to the actor, then deals damage through
 * DamageCalculator at a rate of 0.2.
 */
using UnityEngine;



public class ParryAction : IAction
{
    const float damageRate = 0.2f;

    public ActionType Type => ActionType.Parry;

    public void Action(CharacterEntity actor)
    {
        var effect = new ParameterChange(ParameterType.Speed, 5, -3, true);
        effect.Effect(actor);

        DamageCalculator.Damage(actor, damageRate);
    }
    public string InformText => "パリィ";

    public string DefaultResultText => "Cancel Target Action";
}
