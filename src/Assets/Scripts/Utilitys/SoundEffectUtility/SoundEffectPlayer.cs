/*
 * Plays sound effects from a SoundEffectDatabase on a pooled list of AudioSources: one-shot by
 * key, at random by tag, or looping by key. Each play takes the first source that is not playing;
 * if every source is busy, the request is dropped. Looping sources stay busy until LoopStop.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SoundEffectPlayer : SingletonMonoBehaviour<SoundEffectPlayer>
{
    [SerializeField]
    List<AudioSource> sources;
    [SerializeField]
    SoundEffectDatabase database;

    /// <summary>
    /// Maps each key to the source looping it, with at most one entry per key.
    /// </summary>
    Dictionary<string, AudioSource> loopingSources = new Dictionary<string, AudioSource>();
    bool isGeneratedDic;

    public AudioSource DefaultPlay(string dataKey, float volumeRate = 1f)
    {
        GenerateDic();

        var targetData = database.Datas.FirstOrDefault(data => data.DataKey == dataKey);
        if (targetData == null) return null;

        return PassClipToSource(targetData, volumeRate);
    }

    public AudioSource RandomPlay(SoundEffectTag tag)
    {
        GenerateDic();

        var data = database.DataListsByTag[tag].Random();
        return PassClipToSource(data);
    }

    public void GenerateDic()
    {
        // Builds the database's tag lists once per player; RandomPlay needs them.
        if (isGeneratedDic) return;
        database.GenarateDic();
        isGeneratedDic = true;
    }

    public void LoopPlay(string dataKey, float volumeRate = 1f)
    {
        // Stopping first frees any source already looping this key, so the Add below never meets a
        // duplicate key.
        LoopStop(dataKey);
        var soundData = TargetSoundData(dataKey);

        if (soundData == null) return;

        var source = AvailableSource();

        if (source == null) return;

        source.loop = true;

        AudioPlay(source, soundData, volumeRate);

        // Registered only after a successful start; missing data or no free source leaves no
        // entry.
        loopingSources.Add(dataKey, source);
    }

    public void LoopStop(string dataKey)
    {
        if (!loopingSources.Keys.Contains(dataKey)) return;
        var source = loopingSources[dataKey];
        source.Stop();
        // Clearing loop lets the source be reused for one-shot plays.
        source.loop = false;
        loopingSources.Remove(dataKey);
    }

    SoundData TargetSoundData(string dataKey)
    {
        return database.Datas.FirstOrDefault(data => data.DataKey == dataKey);
    }

    AudioSource AvailableSource()
    {
        foreach (var source in sources)
        {
            // Returns sources in list order, so earlier sources are preferred.
            if (source.isPlaying) continue;
            else return source;
        }

        return null;
    }

    AudioSource PassClipToSource(SoundEffectData data, float volumeRate = 1f)
    {
        var source = AvailableSource();
        if (source == null) return null;

        AudioPlay(source, data, volumeRate);

        return source;
    }

    void AudioPlay(AudioSource source, SoundData soundData, float volumeRate = 1f)
    {
        source.clip = soundData.Clip;
        // For example, VolumeOffset 0.2 with volumeRate 0.5 gives (1-0.2)*0.5 = 0.4.
        source.volume = (1f - soundData.VolumeOffset) * volumeRate;
        source.Play();
    }
}
