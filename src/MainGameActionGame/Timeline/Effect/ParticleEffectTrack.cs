/*
 * Timeline track that takes ParticleEffectAsset clips and binds a ParticleController. When the
 * mixer is built, it looks up the track binding on go's PlayableDirector and stores it in the
 * mixer, which passes it on to the clips.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[TrackClipType(typeof(ParticleEffectAsset))]
[TrackBindingType(typeof(ParticleController))]
public class ParticleEffectTrack : PlayableTrack
{
    public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
    {
        var playable = ScriptPlayable<ParticleEffectMixerBehaviour>.Create(graph, inputCount);
        var controller = go.GetComponent<PlayableDirector>().GetGenericBinding(this) as ParticleController;
        playable.GetBehaviour().BindingController = controller;

        return playable;
    }
}
