/*
 * A Timeline clip asset that passes its serialized SoundEffectTag to a new
 * RandomSoundEffectBehaviour when the graph is built.
 */
using UnityEngine;
using UnityEngine.Playables;

public class RandomSoundEffectAsset : PlayableAsset
{
    [SerializeField]
    SoundEffectTag tag;
    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<RandomSoundEffectBehaviour>.Create(graph);
        playable.GetBehaviour().tag = tag;
        return playable;
    }
}
