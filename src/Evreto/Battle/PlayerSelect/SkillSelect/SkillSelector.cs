/*
 * Direction picker over the player's skills. A skill can be set only when the player's action
 * resources cover its cost. Setting one spends the cost at once, resets its recast timer and
 * queues it. Ending selection passes the queued skills to ActionExecuter in order and empties the
 * queue.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;



/// <summary>
/// スキルの方向選択
/// </summary>
public class SkillSelector : AxisSelector<SkillEntity>
{
    CharacterEntity player;
    ActionExecuter actionExecuter;

    /// <summary>
    /// Skills chosen in the current selection, in the order they were set.
    /// </summary>
    List<SkillEntity> selectedSkillAction = new List<SkillEntity>();

    public SkillSelector(CharacterEntity player, ActionExecuter actionExecuter)
    {
        this.player = player;
        this.actionExecuter = actionExecuter;

        GenerateTargets(player.Skills);
    }

    public override bool IsSettable(SkillEntity target)
    {
        // For example, with 3 resources a cost-2 skill is settable and a cost-4 skill is not;
        // earlier sets have already lowered the count.
        if (player.ActionResourceCounter.Count.Value < target.Data.Cost)
        {
            return false;
        }

        return true;
    }

    protected override void TargetSetAction(SkillEntity target)
    {
        SingletonMonoBehaviour<SoundEffectPlayer>.Instance.DefaultPlay("SkillSelectDecision");
        //アクションカウントをカウントダウンする
        player.ActionResourceCounter.CountDown(target.Data.Cost);

        //再使用タイマー
        target.RecastTimer.Reset();

        selectedSkillAction.Add(target);
    }

    protected override void TargetChangeAction(SkillEntity target)
    {
        SingletonMonoBehaviour<SoundEffectPlayer>.Instance.DefaultPlay("SelectSkillIcon");
    }

    public override void SelectEndAction()
    {
        base.SelectEndAction();
        foreach (var skill in selectedSkillAction)
        {
            actionExecuter.AddAction(skill, player);
        }

        // Cleared so a later selection does not queue these skills again.
        selectedSkillAction.Clear();
    }
}
