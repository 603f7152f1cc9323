/*
 * A Timeline clip asset that hands its AudioClip to a new SoundEffectPlayBehaviour, and reports
 * the clip's length as its duration.
 */
using UnityEngine;
using UnityEngine.Playables;


public class SoundEffectPlayAsset : PlayableAsset
{
    [SerializeField]
    AudioClip clip;

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<SoundEffectPlayBehaviour>.Create(graph);
        playable.GetBehaviour().clip = clip;
        return playable;
    }

    public override double duration
    {
        get
        {
            // With no clip assigned, the duration falls back to 1 second.
            if (clip == null) return 1d;
            return clip.length;
        }
    }
}
