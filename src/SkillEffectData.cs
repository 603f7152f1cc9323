/*
 * Serialized effect entry whose four values mean different things for each type;
 * SkillEffectGenerator reads only Value1 for Attack and Heal, and all four for ParameterChange.
 */
using UnityEngine;

[System.Serializable]
public class SkillEffectData
{
    [SerializeField] private SkillEffectType effectType;
    [SerializeField] private float value1;
    [SerializeField] private float value2;
    [SerializeField] private float value3;
    [SerializeField] private float value4;

    public SkillEffectType EffectType => effectType;
    public float Value1 => value1;
    public float Value2 => value2;
    public float Value3 => value3;
    public float Value4 => value4;
}
