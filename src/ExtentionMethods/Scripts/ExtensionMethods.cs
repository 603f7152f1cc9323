/*
 * Audio fade helpers tween an AudioSource's volume with DOTween, and Random picks one element of a
 * list at a random position.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public static class ExtensionMethods
{
    /// <summary>
    /// The clip restarts at volume 0 and rises to 1 - volumeOffset over fadeTime seconds; for
    /// example, an offset of 0.3 ends at 0.7.
    /// </summary>
    public static void PlayWithFadeIn(this AudioSource audioSource, AudioClip clip, float fadeTime = 0.1f, float volumeOffset = 0.0f)
    {
        audioSource.clip = clip;
        audioSource.volume = 0;
        audioSource.Play();

        audioSource.DOFade(1 - volumeOffset, fadeTime);
    }

    public static void StopWithFadeOut(this AudioSource audioSource, float fadeTime = 0.1f)
    {
        // Stop runs only after the fade completes, so the clip keeps playing while its volume
        // falls.
        audioSource.DOFade(0, fadeTime).OnComplete(() =>
        {
            audioSource.Stop();
        });
    }

    public static T Random<T>(this List<T> target)
    {
        // Range's upper bound is exclusive, so the index is 0 to Count-1; on an empty list the
        // indexer throws.
        return target[UnityEngine.Random.Range(0, target.Count)];
    }

    public static T Random<T>(this IReadOnlyList<T> target)
    {
        return target[UnityEngine.Random.Range(0, target.Count)];
    }
}
