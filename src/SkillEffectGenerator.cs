/*
 * Maps serialized effect entries to ISkillEffect objects according to their type, dropping entries
 * whose type has no case.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;


public class SkillEffectGenerator 
{
    public static ISkillEffect[] Generate(IEnumerable<SkillEffectData> datas)
    {
        List<ISkillEffect> effects = datas.Select(data => Effect(data)).ToList();

        // Entry types without a case yield null and are removed here, so three entries that
        // include one unhandled type give two effects.
        effects.RemoveAll(effect => effect == null);

        return effects.ToArray();
    }

    private static ISkillEffect Effect(SkillEffectData data)
    {
        ISkillEffect effect = null;
        switch (data.EffectType)
        {
            case SkillEffectType.Attack:
                effect = new AddDamage(data.Value1);
                break;

            case SkillEffectType.ParameterChange:
                // The float is truncated, so any Value4 from 1.0 up to just under 2.0 marks the
                // effect as targeting, while 0.9 does not.
                bool isTarget = ((int)data.Value4 == 1);
                effect = new ParameterChange((ParameterType)(int)data.Value1, data.Value2, (int)data.Value3,isTarget);
                break;

            case SkillEffectType.Heal:
                effect = new Heal(data.Value1);
                break;
        }

        return effect;
    }

    //ターゲットタイプのデータが含まれているか確認する
    public static bool IsContainTargetEffect(SkillEffectType targetType, IEnumerable<SkillEffectData> datas)
    {
        return Generate(datas).Any(effect => effect.Type == targetType);
    }
}
