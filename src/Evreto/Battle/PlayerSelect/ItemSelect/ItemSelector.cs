/*
 * Direction-based picker over items. Setting an item plays a sound, resets its recast timer, takes
 * one unit from its stock and queues it. When selection ends, every queued item is handed to
 * ActionExecuter in the order chosen, and the queue is cleared.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;


public class ItemSelector : AxisSelector<ItemEntity>
{
    CharacterEntity player;
    ActionExecuter actionExecuter;

    List<ItemEntity> setItems = new List<ItemEntity>();

    public ItemSelector(CharacterEntity player, IReadOnlyList<ItemEntity> entities, ActionExecuter actionExecuter)
    {
        //空のリストが渡されたら何も起こらないようにする
        if (entities.Count == 0)
        {
            // With an empty list this returns early, so player and actionExecuter stay null and no
            // targets are generated.
            return;
        }

        this.player = player;
        this.actionExecuter = actionExecuter;
        GenerateTargets(entities);
    }

    public override bool IsSettable(ItemEntity item)
    {
        // Only items whose IsAvailable is true can be set.
        if (!item.IsAvailable)
        {
            return false;
        }

        return true;
    }

    public override void SelectEndAction()
    {
        // The base end step runs before the queued items are added.
        base.SelectEndAction();

        foreach (var item in setItems)
        {
            actionExecuter.AddAction(item, player);
        }

        // Cleared so the next selection starts with no items.
        setItems.Clear();
    }

    protected override void TargetChangeAction(ItemEntity item)
    {
        SingletonMonoBehaviour<SoundEffectPlayer>.Instance.DefaultPlay("SelectSkillIcon");
    }

    protected override void TargetSetAction(ItemEntity item)
    {
        SingletonMonoBehaviour<SoundEffectPlayer>.Instance.DefaultPlay("SkillSelectDecision");
        item.RecastTimer.Reset();
        setItems.Add(item);
        // One unit leaves the stock at set time, before the action runs.
        item.Info.Remove(1);
    }
}
