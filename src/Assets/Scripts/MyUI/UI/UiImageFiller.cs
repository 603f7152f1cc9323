/*
 * Keeps an Image's fillAmount in step with an observable, disposing any previous subscription so
 * that only the latest source drives it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class UiImageFiller : MonoBehaviour
{
    [SerializeField]
    Image image;
    IDisposable subscribe;
    public void Init(IObservable<float> onChangeFillAmount)
    {
        if (subscribe != null) subscribe.Dispose();
        subscribe = onChangeFillAmount.Subscribe(fillAmount =>
        {
            // Updates are ignored once the Image is missing.
            if (image == null) return;
            image.fillAmount = fillAmount;
        });
    }
}
