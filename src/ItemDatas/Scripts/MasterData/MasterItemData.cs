/*
 * Serializable master record for one item. It pairs the base data with battle scene data and an
 * array of effect data, which is exposed as a read-only list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MasterItemData
{
    [SerializeField] private ItemBaseData baseData;
    [SerializeField] private BattleActionSceneData sceneData;

    [SerializeField] private SkillEffectData[] effectDatas;

    public ItemBaseData BaseData => baseData;
    public BattleActionSceneData SceneData => sceneData;
    public IReadOnlyList<SkillEffectData> EffectDatas => effectDatas;
}
