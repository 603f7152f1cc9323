/*
 * A mixer for SoundEffectPlayTrack that copies the track's bound AudioSource into every clip
 * behaviour when the graph starts. It clears that reference again when the graph stops. If no
 * source is bound, the clip behaviours keep a null source and stay silent.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

public class SoundEffectPlayMixer : PlayableBehaviour
{
    public AudioSource bindingAudioSource;
    public override void OnGraphStart(Playable playable)
    {
        if (bindingAudioSource == null)
            return;

        int inputCount = playable.GetInputCount();

        for (int i = 0; i < inputCount; i++)
        {
            // The cast holds for inputs created by SoundEffectPlayAsset clips, which produce
            // SoundEffectPlayBehaviour playables.
            ScriptPlayable<SoundEffectPlayBehaviour> inputPlayable = (ScriptPlayable<SoundEffectPlayBehaviour>)playable.GetInput(i);
            SoundEffectPlayBehaviour input = inputPlayable.GetBehaviour();
            input.source = bindingAudioSource;
        }
    }
    public override void OnGraphStop(Playable playable)
    {

        if (bindingAudioSource == null)
            return;
        var inputCount = playable.GetInputCount();
        for (int i = 0; i < inputCount; i++)
        {
            var inputPlayable = (ScriptPlayable<SoundEffectPlayBehaviour>)playable.GetInput(i);
            SoundEffectPlayBehaviour input = inputPlayable.GetBehaviour();

            if (input != null) input.source = null;
        }
    }
}
