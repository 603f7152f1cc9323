/*
 * A Timeline track for cutscene text clips whose mixer receives the UI Text bound on the
 * PlayableDirector.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;

[TrackClipType(typeof(CutSceneTextAsset))]
[TrackBindingType(typeof(Text))]
public class CutSceneTextTrack : TrackAsset
{
    public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
    {
        ScriptPlayable<CutSceneTextMixerBehavior> mixerPlayable = ScriptPlayable<CutSceneTextMixerBehavior>.Create(graph, inputCount);
        // This is null when the track is unbound or bound to an object that is not a Text.
        Text trackBinding = go.GetComponent<PlayableDirector>().GetGenericBinding(this) as Text;
        mixerPlayable.GetBehaviour().bindingCutSceneText = trackBinding;
        return mixerPlayable;
    }
}
