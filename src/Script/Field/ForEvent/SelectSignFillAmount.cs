/*
 * Animates a selection sign's fill from 0 to just above 1 while selecting, and publishes the value
 * reactively. FinishSelecting stops the coroutine and resets the fill to 0.
 */
using System;
using UnityEngine;
using UniRx;

public class SelectSignFillAmount
{
    public IObservable<float> OnChangeAmount => amountProperty;
    private ReactiveProperty<float> amountProperty = new ReactiveProperty<float>();

    private IDisposable coroutineControll;

    const float FillIntesity = 7;

    public void StartSelecting()
    {
        coroutineControll = Observable.FromCoroutine(FillCoroutine).Subscribe();
    }

    public void FinishSelecting()
    {
        if (coroutineControll != null)
        {
            coroutineControll.Dispose();
        }

        amountProperty.Value = 0;
    }

    private System.Collections.IEnumerator FillCoroutine()
    {
        while (amountProperty.Value <= 1)
        {
            // Lerp clamps its t to [0,1], so each frame adds min(7·deltaTime, 1). At 60 fps that
            // is about 0.117 per frame, passing 1 after about 9 frames.
            amountProperty.Value += Mathf.Lerp(0, 1, FillIntesity * Time.deltaTime);

            yield return null;
        }
    }
}
