/*
 * Wraps a SkillData as an action with its own recast timer; Action applies each effect in order
 * with the same actor, and each effect chooses for itself whether it acts on the actor or the
 * actor's target.
 */
using UnityEngine;

public class SkillEntity : IAction
{
    public SkillData Data { get; private set; }

    //リキャストを管理するもの
    public RecastTimer RecastTimer { get; private set; }

    public SkillEntity(SkillData data)
    {
        Data = data;
        RecastTimer = new RecastTimer(data.RecastTime);
    }

    public ActionType Type => ActionType.Skill;

    public void Action(CharacterEntity actor)
    {
        foreach (var effect in Data.Effects)
        {
            effect.Effect(actor);
        }
    }

    public string InformText => Data.Name;
    public string DefaultResultText => SkillEffectResultGenerator.Result(Data.Effects);
}
