/*
 * Immutable runtime skill, built by MasterSkillDatabaseReader from a master record with its
 * effects already generated; SkillEntity uses RecastTime for its timer and runs Effects in list
 * order.
 */
using System.Collections.Generic;
using UnityEngine;

//スキルのデータ
public class SkillData
{
    public int Id { get; private set; }
    public string Name { get; private set; }
    public float RecastTime { get; private set; }   //リキャスト時間
    public int Cost { get; private set; }
    public string Descriprion { get; private set; }
    public IReadOnlyList<ISkillEffect> Effects { get; private set; } //スキルの効果
    public SkillData(int id,string name,float recastTime, int cost, string description, IReadOnlyList<ISkillEffect> effects)
    {
        Id = id;
        Name = name;
        RecastTime = recastTime;
        Cost = cost;
        Descriprion = description;
        Effects = effects;
    }
}
