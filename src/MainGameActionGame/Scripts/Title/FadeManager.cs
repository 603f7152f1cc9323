/*
 * Moves a panel alpha between 0 and 1 in a coroutine, then runs an optional callback. FadeIn
 * lowers the alpha from 1 to 0, and FadeOut raises it from 0 to 1. FadePanelViewer reads the alpha
 * each frame. Starting a new fade stops the running one first.
 */
using System;
using System.Collections;
using UnityEngine;

public class FadeManager : MonoBehaviour
{
    private Action methodAfterFade;

    private enum FadeState
    {
        Stay,
        /// <summary>
        /// The signed values give the step its direction when cast to int in Fade.
        /// </summary>
        FadeIn = -1,
        FadeOut = 1
    }

    public float FadePanelAlpha { get; private set; }

    private const float defaultFadeSecond = 0.5f;
    private float fadeSecond;

    [SerializeField] private bool isBlackOutInitial;

    private FadeState fadeState;

    private void Awake()
    {
        if (isBlackOutInitial)
        {
            FadePanelAlpha = 1f;
        }
        else
        {
            FadePanelAlpha = 0f;
        }
    }

    private IEnumerator Fade()
    {
        while (!IsFadeEnd)
        {
            // 一時停止した際もnullに送って転倒されないようにする
            if (Time.unscaledDeltaTime > 0.1f)
            {
                yield return null;
                continue;
            }

            // With fadeSecond 0.5 and a 0.016 s frame, each step is 2 × 0.016 = 0.032. The alpha
            // is not clamped, so it can end slightly past 1 or below 0.
            FadePanelAlpha += 1f / fadeSecond * Time.unscaledDeltaTime * (int)fadeState;

            yield return null;
        }

        fadeState = FadeState.Stay;
        methodAfterFade?.Invoke();
    }

    private bool IsFadeEnd
    {
        get
        {
            return ((fadeState == FadeState.FadeOut && FadePanelAlpha >= 1.0f) || (fadeState == FadeState.FadeIn && FadePanelAlpha <= 0));
        }
    }

    public void FadeInStart(Action methodAfterFade = null, float fadeSecond = defaultFadeSecond)
    {
        this.fadeSecond = fadeSecond;
        FadePanelAlpha = 1.0f;
        this.methodAfterFade = methodAfterFade;
        fadeState = FadeState.FadeIn;
        // The coroutine is stopped and started by name, which lets the string form of
        // StopCoroutine end an earlier fade.
        StopCoroutine("Fade");
        StartCoroutine("Fade");
    }

    public void FadeOutStart(Action methodAfterFade = null, float fadeSecond = defaultFadeSecond)
    {
        this.fadeSecond = fadeSecond;
        FadePanelAlpha = 0f;
        this.methodAfterFade = methodAfterFade;
        fadeState = FadeState.FadeOut;
        StopCoroutine("Fade");
        StartCoroutine("Fade");
    }
}
