/*
 * Picks the list of timeline cuts to play for an action, drawing from an EnemyBattleSceneSetting
 * and the skill and item database readers. Provide branches on the action type, and several
 * branches pick a random scene and, when that scene's IsDefaultReaction is set, append a random
 * default damage reaction's cuts. Attack, skill and item choices are stored in
 * beforeActionSceneData, which later parry and parry-fail choices read, so a parry relies on an
 * earlier action having set it. The last stay scene is kept so that consecutive stay picks differ.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;

public class CurrentCutSceneProvider
{
    private EnemyBattleSceneSetting sceneSetting;
    private SingleBattleScene beforeStayScene;
    private BattleActionSceneData beforeActionSceneData;
    private MasterSkillDatabaseReader skillDatabaseReader;
    private MasterItemDatabaseReader itemDatabaseReader;

    public CurrentCutSceneProvider(
        EnemyBattleSceneSetting sceneSetting,
        MasterSkillDatabaseReader skillDatabaseReader,
        MasterItemDatabaseReader itemDatabaseReader)
    {
        this.sceneSetting = sceneSetting;
        this.skillDatabaseReader = skillDatabaseReader;
        this.itemDatabaseReader = itemDatabaseReader;
    }

    /// <summary>
    /// Action types not handled by the switch return null.
    /// </summary>
    public IReadOnlyList<PlayableAsset> Provide(ActionData actionData)
    {
        IReadOnlyList<PlayableAsset> currentCutScene = null;

        switch (actionData.Action.Type)
        {
            case ActionType.NormalAttack:
                // A player's normal attack or parry on a target with 0 HP uses the fixed last
                // scene; enemies never get it here.
                if (IsProvidableLastCuts(actionData.Actor))
                {
                    return sceneSetting.PlayerLastAttackScene.Cuts;
                }
                currentCutScene = NormaAttackCutDataProvide(actionData.Actor);
                break;
            case ActionType.Parry:
                if (IsProvidableLastCuts(actionData.Actor))
                {
                    return sceneSetting.LastParryScene.Cuts;
                }
                currentCutScene = ProvideParryScene();
                break;
            case ActionType.Skill:
                currentCutScene = SkillCutDataProvide(actionData);
                break;
            case ActionType.ParryFail:
                currentCutScene = ProvideParryFailScene();
                break;
            case ActionType.Item:
                currentCutScene = ProvideItemScene(actionData);
                break;
        }

        return currentCutScene;
    }

    /// <summary>
    /// True only when the actor is not an enemy and its target's HP is exactly 0.
    /// </summary>
    private bool IsProvidableLastCuts(CharacterEntity actor)
    {
        if (actor.Parameter.Type == CharacterType.Enemy)
        {
            return false;
        }

        if (actor.Target.Parameter.Hp.Value != 0)
        {
            return false;
        }

        return true;
    }

    public IReadOnlyList<PlayableAsset> StayCutProvide()
    {
        // With at most one stay scene no exclusion is possible, so one is picked without updating
        // beforeStayScene.
        if (sceneSetting.StayScenes.Count <= 1)
        {
            Debug.Log("once");
            return sceneSetting.StayScenes.Random().Cuts;
        }

        // Example: scenes A, B, C with B played last leave A and C as candidates, and the pick
        // becomes the new beforeStayScene.
        var providableCuts = new List<SingleBattleScene>();
        foreach (var cut in sceneSetting.StayScenes)
        {
            if (cut == beforeStayScene)
            {
                continue;
            }
            providableCuts.Add(cut);
        }

        var currentCut = providableCuts.Random();
        beforeStayScene = currentCut;
        return currentCut.Cuts;
    }

    private IReadOnlyList<PlayableAsset> NormaAttackCutDataProvide(CharacterEntity actor)
    {
        // The attacker's side decides both lists: a player attack pairs with an enemy damage
        // reaction, an enemy attack with a player one.
        BattleActionSceneData mainCut = null;
        SingleBattleScene reactionCut = null;

        switch (actor.Parameter.Type)
        {
            case CharacterType.Player:
                mainCut = sceneSetting.PlayerNormalAttackScenes.Random();
                reactionCut = sceneSetting.EnemyDefaultDamageScenes.Random();
                break;
            case CharacterType.Enemy:
                mainCut = sceneSetting.EnemyNormalAttackScenes.Random();
                reactionCut = sceneSetting.PlayerDefaultDamageScenes.Random();
                break;
        }

        // Stored before the reaction check so a following parry or parry-fail reads this attack's
        // scene data.
        beforeActionSceneData = mainCut;

        if (!mainCut.IsDefaultReaction)
        {
            return mainCut.MainSceneCuts;
        }

        // Copied into a new list so appending leaves the scene data unchanged; e.g. 2 main cuts
        // plus a 1-cut reaction give 3 cuts.
        var cuts = new List<PlayableAsset>(mainCut.MainSceneCuts);
        cuts.AddRange(reactionCut.Cuts);
        return cuts;
    }

    private IReadOnlyList<PlayableAsset> ProvideParryScene()
    {
        // Without parry cuts on the previous scene, a random default parry is followed by a random
        // enemy default damage reaction.
        if (beforeActionSceneData.ParrySceneCuts.Count == 0)
        {
            var cuts = new List<PlayableAsset>(sceneSetting.DefaultParryScenes.Random().Cuts);
            cuts.AddRange(sceneSetting.EnemyDefaultDamageScenes.Random().Cuts);
            return cuts;
        }

        return beforeActionSceneData.ParrySceneCuts;
    }

    private IReadOnlyList<PlayableAsset> ProvideParryFailScene()
    {
        // Falls back to a random default parry-fail scene, with no reaction appended.
        if (beforeActionSceneData.ParryFailSceneCuts.Count == 0)
        {
            return sceneSetting.DefaultParryFailScenes.Random().Cuts;
        }

        return beforeActionSceneData.ParryFailSceneCuts;
    }

    private IReadOnlyList<PlayableAsset> SkillCutDataProvide(ActionData actionData)
    {
        var skill = actionData.Action as SkillEntity;

        // Only the target's side and HP are checked here, so any actor using an attacking skill on
        // an enemy at 0 HP gets the player's last attack scene.
        if (actionData.Actor.Target.Parameter.Type == CharacterType.Enemy &&
            actionData.Actor.Target.Parameter.Hp.Value == 0)
        {
            if (skill.Data.Effects.Any(effect => effect.Type == SkillEffectType.Attack))
            {
                return sceneSetting.PlayerLastAttackScene.Cuts;
            }
        }

        IReadOnlyList<PlayableAsset> sceneCut = null;

        switch (actionData.Actor.Parameter.Type)
        {
            case CharacterType.Player:
                sceneCut = ProvidePlayerSkillCuts(skill.Data.Id, skill.Data.Effects);
                break;
            case CharacterType.Enemy:
                sceneCut = ProvideEnemySkillCuts(skill.Data.Id, skill.Data.Effects);
                break;
        }

        return sceneCut;
    }

    private IReadOnlyList<PlayableAsset> ProvidePlayerSkillCuts(int skillId, IReadOnlyList<ISkillEffect> effects)
    {
        // Only database scene data is stored in beforeActionSceneData; the random normal-attack
        // fallback used for an attacking skill without its own scene is not.
        var sceneData = skillDatabaseReader.ProvideSceneData(skillId, CharacterType.Player);

        if (sceneData != null)
        {
            beforeActionSceneData = sceneData;
        }

        if (effects.Any(effect => effect.Type == SkillEffectType.Attack) && sceneData == null)
        {
            sceneData = sceneSetting.PlayerNormalAttackScenes.Random();
        }

        if (sceneData.IsDefaultReaction)
        {
            var cuts = new List<PlayableAsset>(sceneData.MainSceneCuts);
            cuts.AddRange(sceneSetting.EnemyDefaultDamageScenes.Random().Cuts);
            return cuts;
        }
        else
        {
            // Returns the scene's own list, while the enemy variant always builds a new list.
            return sceneData.MainSceneCuts;
        }
    }

    private IReadOnlyList<PlayableAsset> ProvideEnemySkillCuts(int skillId, IReadOnlyList<ISkillEffect> effects)
    {
        var sceneData = skillDatabaseReader.ProvideSceneData(skillId, CharacterType.Enemy);

        if (sceneData != null)
        {
            beforeActionSceneData = sceneData;
        }

        if (effects.Any(effect => effect.Type == SkillEffectType.Attack) && sceneData == null)
        {
            sceneData = sceneSetting.EnemyNormalAttackScenes.Random();
        }

        // A new list is built even without a reaction, then a player damage reaction is appended
        // when IsDefaultReaction is set.
        var cuts = new List<PlayableAsset>(sceneData.MainSceneCuts);
        if (sceneData.IsDefaultReaction)
        {
            cuts.AddRange(sceneSetting.PlayerDefaultDamageScenes.Random().Cuts);
        }
        return cuts;
    }

    private IReadOnlyList<PlayableAsset> ProvideItemScene(ActionData actionData)
    {
        var item = actionData.Action as ItemEntity;

        var scene = itemDatabaseReader.SearchSceneData(item.Data.Id);

        // Item scene data is stored unconditionally, so a later parry reads the item's scene.
        beforeActionSceneData = scene;

        return scene.MainSceneCuts;
    }
}
