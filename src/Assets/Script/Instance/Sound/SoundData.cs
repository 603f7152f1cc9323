/*
 * Inspector-edited entry that pairs a lookup key with an audio clip and a volume offset.
 */
using UnityEngine;

/// <summary>
/// 音楽を選択するためのデータ
/// </summary>
[System.Serializable]
public class SoundData
{
    [SerializeField]
    string dataKey;
    public string DataKey { get { return dataKey; } }

    [SerializeField]
    AudioClip clip;
    public AudioClip Clip { get { return clip; } }

    /// <summary>
    /// Range limits the inspector slider to 0–1; it does not check values at runtime.
    /// </summary>
    [SerializeField, Range(0, 1)]
    private float volumeOffset;
    public float VolumeOffset { get { return volumeOffset; } }
}
