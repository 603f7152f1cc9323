/*
 * Adds a SoundEffectTag, set in the inspector, to the sound entry.
 */
using UnityEngine;
using UnityEngine.Audio;

[System.Serializable]
public class SoundEffectData : SoundData
{
    [SerializeField]
    private SoundEffectTag tag;
    public SoundEffectTag Tag { get { return tag; } }
}
