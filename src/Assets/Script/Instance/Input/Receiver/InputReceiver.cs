/*
 * Routes every PlayerInput event and both stick axes to whichever InputControll is current, so
 * swapping the control changes what input does without resubscribing. It starts with a
 * NullInputControll, so input that arrives before SetInputControll still has a target.
 */
using System;
using UnityEngine;
using UniRx;

/// <summary>
/// < Call > InputControallの各入力イベントへ分配する
/// </summary>
public class InputReceiver : MonoBehaviour
{
    [SerializeField]
    private PlayerInput input;

    private InputControll currentInputControll = new NullInputControll();

    /// <summary>
    /// Each lambda reads currentInputControll when the event fires, not when it subscribes, so this
    /// one set of subscriptions serves every later control.
    /// </summary>
    private void Start()
    {
        //各Subscribeにてイベント実行
        input.OnUpArrowDown.Subscribe(_ => currentInputControll.UpButtonDown());
        input.OnDownArrowDown.Subscribe(_ => currentInputControll.DownButtonDown());
        input.OnRightArrowDown.Subscribe(_ => currentInputControll.RightButtonDown());
        input.OnLeftArrowDown.Subscribe(_ => currentInputControll.LeftButtonDown());
        input.OnDecitionButtonDown.Subscribe(_ => currentInputControll.DicisionButtonDown());
        input.OnCancelButtonDown.Subscribe(_ => currentInputControll.CancelButtonDown());
        input.OnRightTriggerDown.Subscribe(_ => currentInputControll.RightTriggerDown());
        input.OnRightTriggerUp.Subscribe(_ => currentInputControll.RightTriggerUp());
        input.OnLeftTriggerDown.Subscribe(_ => currentInputControll.LeftTriggerDown());
        input.OnLeftTriggerUp.Subscribe(_ => currentInputControll.LeftTriggerUp());
    }

    private void Update()
    {
        // Axes are pushed every frame, zero included, so the current control always sees the
        // latest stick value.
        currentInputControll.ChangeHorizontalAxis(input.HorizontalAxis);
        currentInputControll.ChangeVerticalAxis(input.VerticalAxis);
    }

    /// <summary>
    /// 操作を設定する
    /// </summary>
    public void SetInputControll(InputControll inputControll)
    {
        if (inputControll == null) { return; }
        // Zeroes the outgoing control's axes so it is not left acting on the last stick value; a
        // null argument returns early and keeps the current control.
        currentInputControll.ChangeHorizontalAxis(0);
        currentInputControll.ChangeVerticalAxis(0);
        currentInputControll = inputControll;
    }
}
