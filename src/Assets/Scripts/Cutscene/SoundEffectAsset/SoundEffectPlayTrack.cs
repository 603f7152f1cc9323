/*
 * A Timeline track for sound-effect clips that builds a mixer with one input per clip.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;


[TrackClipType(typeof(SoundEffectPlayAsset))]
[TrackBindingType(typeof(AudioSource))]
public class SoundEffectPlayTrack : PlayableTrack
{
    public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
    {
        ScriptPlayable<SoundEffectPlayMixer> mixerPlayable = ScriptPlayable<SoundEffectPlayMixer>.Create(graph, inputCount);
        // Reads the binding from the PlayableDirector on go; this is null when nothing is bound or
        // the bound object is not an AudioSource.
        AudioSource trackBinding = go.GetComponent<PlayableDirector>().GetGenericBinding(this) as AudioSource;
        mixerPlayable.GetBehaviour().bindingAudioSource = trackBinding;
        return mixerPlayable;
    }
}
