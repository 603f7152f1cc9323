/*
 * Draws one state icon: its gauge and frame sprites, an intensity number, and a fill driven by an
 * observable. Init shows the icon and Hide blanks it, so a pooled icon can be reused.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class StateIconEntity : MonoBehaviour
{
    [SerializeField] Image gaugeImage;
    [SerializeField] Image frameImage;

    [SerializeField] Text intensityText;

    [SerializeField] UiImageFiller filler;

    private IDisposable subscibe;

    public void Init(StateIconView iconView, int effectIntensity, IObservable<float> onChangeFillAmount)
    {
        if (subscibe != null)
        {
            subscibe.Dispose();
        }

        filler.Init(onChangeFillAmount);

        intensityText.text = effectIntensity.ToString();

        // A negative intensity flips both images vertically and fills from the top. For example,
        // -2 gives a y scale of -1 and a Top fill origin, while 0 or above uses Bottom.
        var isNegative = effectIntensity < 0;

        var flip = isNegative ? -1 : 1;
        gaugeImage.rectTransform.localScale = new Vector3(1, flip, 1);
        frameImage.rectTransform.localScale = new Vector3(1, flip, 1);

        gaugeImage.fillOrigin = isNegative ? (int)Image.OriginVertical.Top : (int)Image.OriginVertical.Bottom;

        gaugeImage.sprite = iconView.Gauge;
        frameImage.sprite = iconView.Frame;

        // Both images are re-enabled here, undoing Hide.
        gaugeImage.enabled = true;
        frameImage.enabled = true;
    }

    public void Hide()
    {
        gaugeImage.enabled = false;
        frameImage.enabled = false;

        intensityText.text = "";
    }
}
