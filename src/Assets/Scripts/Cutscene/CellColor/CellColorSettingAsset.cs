/*
 * A Timeline clip asset that applies color settings to cell parameter objects in the scene. While
 * CreatePlayable builds the graph, it resolves each entry's exposed reference through the graph's
 * resolver. It then hands the entry's color setting to the resolved object's ColorSettingSet. So
 * the colors are pushed when the graph is created, not when the clip plays. The playable it
 * returns carries no data of its own.
 */
using UnityEngine;
using UnityEngine.Playables;
using System;

[Serializable]
public class CellColorSettingAsset : PlayableAsset
{
    [SerializeField]
    PropCellSetting[] propCellSettings;
    [SerializeField]
    EffectCellSetting[] effectCellSettings;

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<CellColorSettingBehaviour>.Create(graph);

        if (propCellSettings.Length >= 1)
            foreach (var setting in propCellSettings) setting.Initialize(graph);

        if (effectCellSettings.Length >= 1)
            foreach (var setting in effectCellSettings) setting.Initialize(graph);

        return playable;
    }

    [Serializable]
    class PropCellSetting
    {
        [SerializeField]
        ExposedReference<CutCellParameter> parameterReference;
        /// <summary>
        /// Filled by Initialize from parameterReference; before that call it is unset.
        /// </summary>
        CutCellParameter parameter;
        [SerializeField]
        PropColorSetting colorSetting;

        public void Initialize(PlayableGraph graph)
        {
            parameter = parameterReference.Resolve(graph.GetResolver());
            parameter.ColorSettingSet(colorSetting);
        }
    }

    [Serializable]
    class EffectCellSetting
    {
        [SerializeField]
        ExposedReference<EffectCellParameter> parameterReference;
        EffectCellParameter parameter;
        [SerializeField]
        EffectColorSetting colorSetting;

        public void Initialize(PlayableGraph graph)
        {
            // An effect entry with no color setting is skipped without resolving its reference.
            if (colorSetting == null) return;
            parameter = parameterReference.Resolve(graph.GetResolver());
            parameter.ColorSettingSet(colorSetting);
        }
    }
}
