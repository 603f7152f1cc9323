/*
 * Shows a resource count as gauge images plus a number, blinking the number when every gauge is
 * filled. StartResourceDownPreview blinks the first count gauges until FinishResourceDownPreview
 * restores full alpha. Coroutines are started by name so StopCoroutine can find them.
 */
using System.Collections;
using System.Linq;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class PlayerActionResourceGaugeDrawer : MonoBehaviour
{
    [SerializeField] private Image[] gauges;
    [SerializeField] private Text countText;

    public void Initialize(IObservable<int> OnResourceCountChange)
    {
        OnResourceCountChange.Subscribe(count =>
        {
            for (int i = 0; i < gauges.Length; i++)
            {
                // Enables exactly the first count gauges: 0 enables none, and a count above the
                // array length enables all.
                if (i <= count - 1)
                {
                    gauges[i].enabled = true;
                }
                else
                {
                    gauges[i].enabled = false;
                }
            }

            if (gauges.Length == count)
            {
                countText.fontStyle = FontStyle.Bold;
                StartCoroutine(nameof(ViewMaxCount));
            }
            else
            {
                countText.fontStyle = FontStyle.Normal;
                StopCoroutine(nameof(ViewMaxCount));
                // Restores full alpha because the blink may have stopped partway through a fade.
                countText.color = new Color(countText.color.r, countText.color.g, countText.color.b, 1);
            }

            countText.text = count.ToString();
        });
    }

    public void StartResourceDownPreview(int count)
    {
        // Stopping any running preview first keeps a single preview blinking.
        FinishResourceDownPreview();
        StartCoroutine(nameof(PreviewCoroutine), count);
    }

    public void FinishResourceDownPreview()
    {
        StopCoroutine(nameof(PreviewCoroutine));
        foreach (var gauge in gauges)
        {
            gauge.color = new Color(gauge.color.r, gauge.color.g, gauge.color.b, 1);
        }
    }

    private IEnumerator PreviewCoroutine(int count)
    {
        float alpha = 1;

        while (true)
        {
            // Mathf.Repeat wraps into [0, 0.7), so alpha+0.3 cycles between 0.3 and 1, each cycle
            // lasting 0.7/20 = 0.035 seconds.
            alpha = Mathf.Repeat(alpha - 20f * Time.deltaTime, 0.7f);

            foreach (var gauge in gauges.Take(count))
            {
                gauge.color = new Color(gauge.color.r, gauge.color.g, gauge.color.b, alpha + 0.3f);
            }

            yield return null;
        }
    }

    private IEnumerator ViewMaxCount()
    {
        float alpha = 1;

        while (true)
        {
            // Cycles every 0.7/5 = 0.14 seconds on unscaled time, so the text keeps blinking while
            // the game is paused.
            alpha = Mathf.Repeat(alpha - 5f * Time.unscaledDeltaTime, 0.7f);

            countText.color = new Color(countText.color.r, countText.color.g, countText.color.b, alpha + 0.3f);

            yield return null;
        }
    }
}
