/*
 * A clip behaviour that plays its clip on the AudioSource it was given, and stops that source when
 * the clip pauses or ends.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

public class SoundEffectPlayBehaviour : PlayableBehaviour
{
    /// <summary>
    /// Assigned by SoundEffectPlayMixer when the graph starts.
    /// </summary>
    public AudioSource source;
    public AudioClip clip;

    public override void OnBehaviourPlay(Playable playable, FrameData info)
    {
        if (!IsPlayableClip) return;
        source.clip = clip;
        source.Play();
    }

    public override void OnBehaviourPause(Playable playable, FrameData info)
    {
        if (!IsPlayableClip) return;
        source.Stop();
    }

    /// <summary>
    /// False unless both a source and a clip are present; if either is missing, play and pause do
    /// nothing.
    /// </summary>
    bool IsPlayableClip
    {
        get
        {
            if (source == null) return false;
            if (clip == null) return false;
            return true;
        }
    }
}
