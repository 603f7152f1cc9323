/*
 * Timeline clip asset that creates a ParticleEffectBehaviour and passes it the time multiplier
 * and, when a color setting is assigned, its colors. Without one the colors stay transparent
 * black; Min(1) keeps the multiplier at least 1 in the inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;

[Serializable]
public class ParticleEffectAsset : PlayableAsset
{
    [SerializeField, Min(1)] private float multiply = 1.0f;
    [SerializeField] private EffectColorSetting colorSetting;

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<ParticleEffectBehaviour>.Create(graph);
        var behavior = playable.GetBehaviour();
        behavior.Multiply = multiply;
        if (colorSetting != null)
        {
            behavior.MainColor = colorSetting.OverColor;
            behavior.EmissionColor = colorSetting.EmissionColor;
        }

        return playable;
    }
}
