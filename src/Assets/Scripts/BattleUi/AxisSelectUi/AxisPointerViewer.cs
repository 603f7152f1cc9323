/*
 * Moves a selection pointer from stick input, within a radius equal to the pointer-to-icon
 * distance measured at Start. Small inputs place it proportionally; larger ones ease it toward the
 * selected target on that circle.
 */
using System;
using UniRx;
using UnityEngine;

public class AxisPointerViewer : MonoBehaviour
{
    float rangeWithSkillIcon;

    [SerializeField]
    RectTransform pointerRect;
    [SerializeField]
    RectTransform iconRect;

    IDisposable moveValueSubscribe;
    IDisposable targetChangeSubscribe;

    private void Start()
    {
        rangeWithSkillIcon = Vector2.Distance(pointerRect.anchoredPosition, iconRect.anchoredPosition);
    }

    public void Init(IObservable<Vector2> onChangeMoveValue, IObservable<float> onChangeSelectTargetWithRad)
    {
        if(moveValueSubscribe != null)
        {
            moveValueSubscribe.Dispose();
            targetChangeSubscribe.Dispose();
        }


        moveValueSubscribe = onChangeMoveValue.Subscribe(value =>
        {
            // With radius 100, input (0.5, 0) puts the pointer at (50, 0); the lerp uses unscaled
            // time, so it still moves when timeScale is 0.
            if (value.magnitude <= 0.6)
            {
                pointerRect.anchoredPosition = value * rangeWithSkillIcon;
            }
            else
            {
                pointerRect.anchoredPosition = Vector2.Lerp(pointerRect.anchoredPosition,targetPos, 10 * Time.unscaledDeltaTime);
            }
        });

        targetChangeSubscribe = onChangeSelectTargetWithRad.Subscribe(rad =>
        {
            // The angle is turned by π, so rad 0 gives (-radius, 0).
            var offset = Mathf.PI;
            var tx = Mathf.Cos( rad + offset) * rangeWithSkillIcon;
            var ty = Mathf.Sin(rad + offset) * rangeWithSkillIcon;

            targetPos = new Vector2(tx, ty);
        });
    }

    Vector2 targetPos;

}
