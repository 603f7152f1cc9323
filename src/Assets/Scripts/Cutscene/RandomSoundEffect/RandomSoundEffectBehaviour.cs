/*
 * When its clip starts playing, asks the SoundEffectPlayer singleton to play a sound for its tag,
 * and does nothing if no instance exists.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

public class RandomSoundEffectBehaviour : PlayableBehaviour
{
    public SoundEffectTag tag;

    public override void OnBehaviourPlay(Playable playable, FrameData info)
    {
        if (SingletonMonoBehaviour<SoundEffectPlayer>.Instance == null) return;
        SingletonMonoBehaviour<SoundEffectPlayer>.Instance.RandomPlay(tag);
    }
}
