/*
 * Serializable skill record edited in the inspector and exposed read-only;
 * MasterSkillDatabaseReader turns each record into a SkillData and reads SceneData directly from
 * it.
 */
using UnityEngine;


[System.Serializable]
public class MasterSkillData
{
    [SerializeField] private int id;
    [SerializeField] private string name;
    [SerializeField] private float recastTime;
    /// <summary>
    /// Range only limits the inspector slider to values from 0 to 3.
    /// </summary>
    [SerializeField,Range(0,3)] private int cost;
    [SerializeField] private BattleActionSceneData sceneData;
    [SerializeField] private SkillEffectData[] skillEffectDatas;
    [SerializeField, TextArea] private string description;

    public int Id => id;
    public string Name => name;
    public float RecastTime => recastTime;
    public int Cost => cost;
    public BattleActionSceneData SceneData => sceneData;
    public SkillEffectData[] SkillEffectDatas => skillEffectDatas;
    public string Description => description;
}
