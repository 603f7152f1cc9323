/*
 * A failed parry applies a Defence ParameterChange; that same stored instance also produces
 * DefaultResultText.
 */
using UnityEngine;




/// <summary>
/// パリィ失敗
/// </summary>
public class ParryFailAction : IAction
{
    ISkillEffect effect = new ParameterChange(ParameterType.Defence, 1, -2, false);

    public ActionType Type => ActionType.ParryFail;

    public void Action(CharacterEntity actor)
    {
        effect.Effect(actor);
    }

    public string InformText => "パリィ失敗";

    public string DefaultResultText => SkillEffectResultGenerator.Result(new[] { effect });
}
