/*
 * Binds an icon to an AxisIconParameter: settability tints the frame and gauge white or gray, each
 * OnSet fires the "Set" animator trigger, and fill amounts go to the filler. Init leaves the icon
 * in its "Hide" animation; Hide drops both subscriptions when bound and fires "Hide" again.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class AxisIconEntity : MonoBehaviour
{

    Color defaultMultiply = Color.white;
    Color unSettableMultiply = Color.gray;

    [SerializeField]
    Image frameImage;
    [SerializeField]
    Image gaugeImage;

    [SerializeField]
    UiImageFiller filler;

    IDisposable changeSettableSubscribe;

    IDisposable setSubscribe;

    [SerializeField]
    Animator animator;

    private void Awake()
    {
    }
    public void Init(AxisIconParameter parameter)
    {
        changeSettableSubscribe = parameter.OnChangeSettable.Subscribe(isSettable =>
        {
            // The frame image is optional; it is the only one null-checked.
            if(frameImage != null)
            frameImage.color = isSettable ? defaultMultiply : unSettableMultiply;
            gaugeImage.color = isSettable ? defaultMultiply : unSettableMultiply;
        });
        setSubscribe = parameter.OnSet.Subscribe(_ => 
        {
            animator.SetTrigger("Set");
        });
        filler.Init(parameter.OnChangeFillAmount);

        animator.SetTrigger("Hide");

    }

    public void Hide()
    {
        if (changeSettableSubscribe != null)
        {
            setSubscribe.Dispose();
            changeSettableSubscribe.Dispose();
        }

        animator.SetTrigger("Hide");
    }
}
