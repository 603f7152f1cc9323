/*
 * Plays background music by key from soundDatas through two AudioSources, so a change of track
 * fades one source out and the other in. playingSource marks the source being heard and is null
 * when nothing plays. FadeOut clears it and returns the key, which can be passed back to Play.
 * When isFractual is set, FluctuationCoroutine keeps moving the volume and pan until the next
 * track change or FadeOut stops it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class BGMPlayer : SingletonMonoBehaviour<BGMPlayer>
{
    [SerializeField]
    private SoundData[] soundDatas;

    [SerializeField]
    private AudioSource bgmSource1;
    [SerializeField]
    private AudioSource bgmSource2;

    private AudioSource playingSource = null;
    private bool isFractual = false;
    private string currentbBgmKey;
    private float volumeOffset;

    public void Play(string bgmKey, float fadeTime = 1, bool isFractual = false, float volume = 1)
    {
        var targetSoundData = soundDatas.FirstOrDefault(data => data.DataKey == bgmKey);
        if (targetSoundData == null) { return; }
        currentbBgmKey = bgmKey;
        this.isFractual = isFractual;
        // One minus this is the gain: a data offset of 0.8 and a volume of 0.5 give 1 - 0.2 × 0.5
        // = 0.9, so the gain is 0.1.
        volumeOffset = 1 - (1 - targetSoundData.VolumeOffset) * volume;

        if (playingSource == null)
        {
            bgmSource1.PlayWithFadeIn(targetSoundData.Clip, fadeTime, volumeOffset);
            playingSource = bgmSource1;
            if (isFractual == false) { return; }
            Fluctuation();
            return;
        }

        // Asking for the clip already playing leaves playback as it is, though the key, offset and
        // flag above are already updated.
        if (playingSource.clip == targetSoundData.Clip) { return; }

        // The incoming source is the silent one: if bgmSource1 is playing, bgmSource2 takes the
        // new clip.
        var fadeInSource = bgmSource1.isPlaying ? bgmSource2 : bgmSource1;

        StopCoroutine("FluctuationCoroutine");
        // The fade time is split in half, first fading the old track to silence and then fading
        // the new one in.
        playingSource
            .DOFade(0, fadeTime / 2)
            .OnComplete(() =>
            {
                playingSource = fadeInSource;
                playingSource.PlayWithFadeIn(targetSoundData.Clip, fadeTime / 2, volumeOffset);
                if (isFractual == false) { return; }
                Fluctuation();
            });
    }

    public string FadeOut(float fadeTime = 0.1f)
    {
        StopCoroutine("FluctuationCoroutine");
        playingSource.StopWithFadeOut(fadeTime);
        playingSource = null;
        return currentbBgmKey;
    }

    private void Fluctuation()
    {
        if (playingSource == null) { return; }
        StartCoroutine("FluctuationCoroutine");
    }

    private IEnumerator FluctuationCoroutine()
    {
        float hash = 0;
        float interval = 100;
        // hash runs from 0 to 100 once per clip length divided by flactualIntensity: a 60 second
        // clip gives 2.5 per second, which is a 40 second cycle.
        float addPerSecond = interval / playingSource.clip.length;
        float volumeOffset = 0.2f;
        float flactualIntensity = 1.5f;
        float panMax = 0.3f;

        while (hash < interval)
        {
            hash += addPerSecond * Time.deltaTime * flactualIntensity;

            // Perlin noise lies roughly between 0 and 1, so pan stays within about -0.15 to 0.15.
            var pan = Mathf.PerlinNoise(hash, 0) * panMax - panMax / 2;
            // The local 0.2 raises the floor and the clamp caps at 0.8, then the field
            // volumeOffset turns this into the gain.
            var volume = Mathf.Clamp(volumeOffset + Mathf.PerlinNoise(hash, 0), 0, 1 - volumeOffset);
            playingSource.volume = volume * (1 - this.volumeOffset);
            playingSource.panStereo = pan;
            yield return null;
            // Resetting hash before the loop check makes the loop endless, so only StopCoroutine
            // ends it.
            if (hash >= interval) { hash = 0; }
        }
    }
}
