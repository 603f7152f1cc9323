/*
 * Maps a two-axis input onto one of several targets laid out in equal sectors around a circle.
 * GenerateTargets builds one sector per value, and Progress, meant to be called each frame after
 * SetHorizontal and SetVertical, smooths the input and selects the target whose sector contains
 * the input angle. Selection clears while the smoothed input is short of 0.6 in length, and every
 * new non-null selection is passed to TargetChangeAction. TargetSet confirms the current selection
 * through the subclass hooks, and SelectEndAction resets both the smoothed input and the
 * selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;


public abstract class AxisSelector<T>
{
    ReactiveProperty<Vector2> currentMoveValueProperty = new Vector2ReactiveProperty();
    public IObservable<Vector2> OnChangeMoveValue => currentMoveValueProperty;

    float vertical;
    float horizontal;

    ReactiveProperty<AxisSelectTarget<T>> CurrentSelectTargetProperty = new ReactiveProperty<AxisSelectTarget<T>>();
    public IObservable<AxisSelectTarget<T>> OnChangeSelectTarget => CurrentSelectTargetProperty;

    AxisSelectTarget<T>[] selectTargets = new AxisSelectTarget<T>[0];
    public IReadOnlyList<AxisSelectTarget<T>> SelectTargets => selectTargets;

    const float moveIntensity = 8f;

    protected abstract void TargetSetAction(T origin);
    protected abstract void TargetChangeAction(T target);
    public abstract bool IsSettable(T origin);

    public bool IsOriginNull(T origin)
    {
        return origin == null;
    }

    protected void GenerateTargets(IReadOnlyList<T> values)
    {
        // Each sector spans two steps, so with 4 values step is π/4 and each sector is π/2 wide;
        // i=0 is centred on 2π with min 7π/4 and max wrapping to π/4, and i=1 is centred on 3π/2
        // with min 5π/4 and max 7π/4.
        var circle = Mathf.PI * 2;
        var step = circle / (values.Count * 2);

        selectTargets = new AxisSelectTarget<T>[values.Count];
        for (int i = 0; i < selectTargets.Length; i++)
        {
            var rad = (selectTargets.Length - i) * 2 * step;
            var min = Mathf.Repeat(rad - step, circle);
            var max = Mathf.Repeat(rad + step, circle);

            selectTargets[i] = new AxisSelectTarget<T>(values[i], IsSettable, min, max);
        }

        // Null selections are filtered out, so clearing the selection never reaches
        // TargetChangeAction.
        CurrentSelectTargetProperty.Where(target => target != null).Subscribe(target => TargetChangeAction(target.Origin));
    }

    public void SetVertical(float vertical)
    {
        this.vertical = vertical;
    }
    public void SetHorizontal(float horizontal)
    {
        this.horizontal = horizontal;
    }

    public void TargetSet()
    {
        //選択されてないなら何も起こらない
        if (CurrentSelectTargetProperty.Value == null)
        {
            return;
        }

        var selectedValue = CurrentSelectTargetProperty.Value.Origin;

        //NULLなら何も起こらない
        if (IsOriginNull(selectedValue))
        {
            return;
        }

        // A target can be highlighted yet refused here when the subclass reports it as not
        // settable.
        if (!IsSettable(selectedValue))
        {
            return;
        }

        TargetSetAction(selectedValue);
        CurrentSelectTargetProperty.Value.OutputSet();
    }

    public virtual void SelectEndAction()
    {
        currentMoveValueProperty.Value = Vector2.zero;
        CurrentSelectTargetProperty.Value = null;
    }

    public void Progress()
    {
        var movedValue = new Vector2(horizontal, vertical);
        // Clamping keeps a diagonal input such as (1,1) at length 1, like a pure horizontal or
        // vertical one.
        if (movedValue.magnitude > 1f)
        {
            movedValue = movedValue.normalized;
        }
        // Uses unscaled time so smoothing continues while Time.timeScale is zero; at 60 frames per
        // second each call moves about 0.13 of the way toward the input.
        currentMoveValueProperty.Value = Vector2.Lerp(currentMoveValueProperty.Value, movedValue, Time.unscaledDeltaTime * moveIntensity);
        AxisMove(currentMoveValueProperty.Value);
    }

    void AxisMove(Vector2 movedValue)
    {
        //入力値の大きさによって選択値をリセット
        if (movedValue.magnitude < 0.6)
        {
            CurrentSelectTargetProperty.Value = null;
            return;
        }

        //入力値から角度を算出（DotでやるとX線対象なので正負の挙動が計算式内で違う）
        var angle = Mathf.Atan2(movedValue.y, movedValue.x) + Mathf.PI;

        foreach (var target in selectTargets)
        {
            if (target.IsSelecting(angle))
            {
                //値が次と同じなら更新しない
                if (CurrentSelectTargetProperty.Value == target)
                {
                    continue;
                }

                //選択スキルの変更
                CurrentSelectTargetProperty.Value = target;
                return;
            }
        }
    }
}
