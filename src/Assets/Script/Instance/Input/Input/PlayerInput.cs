/*
 * Turns Unity input axes and buttons into UniRx event streams and per-frame stick values for other
 * components. Each Update copies the analog stick into VerticalAxis and HorizontalAxis. Direction
 * events come from three sources: a threshold crossing on the Horizontal_Button and
 * Vertical_Button axes, auto-repeat while one of those directions stays held, and the named Up,
 * Down, Left and Right buttons. Decision and Back raise their own events, and each trigger axis
 * raises separate press and release events. Fields holding last frame's readings let each check
 * tell a new crossing from a held value.
 */
using System;
using UnityEngine;
using UniRx;

public class PlayerInput : MonoBehaviour
{
    /// <summary>
    /// Direction held on the button axes across two frames; Invalid means none is held, which
    /// resets the repeat timer.
    /// </summary>
    enum Arrow
    {
        Up, Down, Left, Right, Invalid
    }

    /// <summary>
    /// Unthresholded stick values, refreshed every Update and read once per frame by InputReceiver.
    /// </summary>
    public float VerticalAxis { get; private set; }
    public float HorizontalAxis { get; private set; }
    /// <summary>
    /// Exposed as IObservable so subscribers can listen while only this class pushes events; a
    /// direction stream can fire twice in one frame when the axis crossing and the named button
    /// happen together.
    /// </summary>
    public IObservable<Unit> OnUpArrowDown { get { return upArrowDownSubject; } }
    public IObservable<Unit> OnDownArrowDown { get { return downArrowDownSubject; } }
    public IObservable<Unit> OnLeftArrowDown { get { return leftArrowDownSubject; } }
    public IObservable<Unit> OnRightArrowDown { get { return rightArrowDownSubject; } }
    public IObservable<Unit> OnDecitionButtonDown { get { return decitionButtonDownSubject; } }
    public IObservable<Unit> OnCancelButtonDown { get { return cancelButtonDownSubject; } }
    public IObservable<Unit> OnRightTriggerDown { get { return rightTriggerDownSubject; } }
    public IObservable<Unit> OnRightTriggerUp { get { return rightTriggerUpSubject; } }
    public IObservable<Unit> OnLeftTriggerDown { get { return leftTriggerDownSubject; } }
    public IObservable<Unit> OnLeftTriggerUp { get { return leftTriggerUpSubject; } }

    private Subject<Unit> upArrowDownSubject = new Subject<Unit>();
    private Subject<Unit> downArrowDownSubject = new Subject<Unit>();
    private Subject<Unit> leftArrowDownSubject = new Subject<Unit>();
    private Subject<Unit> rightArrowDownSubject = new Subject<Unit>();
    private Subject<Unit> decitionButtonDownSubject = new Subject<Unit>();
    private Subject<Unit> cancelButtonDownSubject = new Subject<Unit>();
    private Subject<Unit> rightTriggerDownSubject = new Subject<Unit>();
    private Subject<Unit> rightTriggerUpSubject = new Subject<Unit>();
    private Subject<Unit> leftTriggerDownSubject = new Subject<Unit>();
    private Subject<Unit> leftTriggerUpSubject = new Subject<Unit>();

    /// <summary>
    /// Seconds between repeated events once the first repeat has fired.
    /// </summary>
    private float continuousInputInterval = 0.1f;
    /// <summary>
    /// Seconds a direction must stay held before the first repeat; after that, isGotInitInterval
    /// switches the wait to continuousInputInterval.
    /// </summary>
    private float continuousInitInputInterval = 0.3f;

    private float beforeRightTriggerValue = 0;
    private float beforeLeftTriggerValue = 0;

    /// <summary>
    /// CurrentInputArrow reads these before Update overwrites them, so there they still hold last
    /// frame's values.
    /// </summary>
    private float beforeStickHorizontal = 0;
    private float beforeStickVertical = 0;

    private Arrow beforeArrow = Arrow.Invalid;

    /// <summary>
    /// False until the initial delay has passed for the current hold; reset whenever the held
    /// direction changes or is released.
    /// </summary>
    private bool isGotInitInterval = false;
    private float inputTimer = 0;

    /// <summary>
    /// Shared cutoff for button axes and triggers; comparisons are strict, so a reading of exactly
    /// 0.5 counts as neither side and a move from 0.5 to 0.9 raises no event.
    /// </summary>
    private const float TriggerThreshold = 0.5f;

    private void Update()
    {
        VerticalAxis = Input.GetAxis("Vertical");
        HorizontalAxis = Input.GetAxis("Horizontal");

        var currentHorizontal = Input.GetAxis("Horizontal_Button");
        var currentVertiacal = Input.GetAxis("Vertical_Button");

        var currentArrow = CurrentInputArrow(currentHorizontal, currentVertiacal);
        // Trace: the axis jumps from 0 to 1 on frame 1 and the edge check below fires once; on
        // frame 2 the result is Up but beforeArrow is Invalid, so the timer resets; from frame 3
        // the timer accumulates, the first repeat fires once it passes 0.3 s, then one fires every
        // 0.1 s.
        if (beforeArrow == currentArrow && currentArrow != Arrow.Invalid)
        {
            inputTimer += Time.deltaTime;
            if ((isGotInitInterval && inputTimer > continuousInputInterval) || (!isGotInitInterval && inputTimer > continuousInitInputInterval))
            {
                isGotInitInterval = true;
                inputTimer = 0;
                switch (currentArrow)
                {
                    case Arrow.Up: upArrowDownSubject.OnNext(Unit.Default); break;
                    case Arrow.Down: downArrowDownSubject.OnNext(Unit.Default); break;
                    case Arrow.Right: rightArrowDownSubject.OnNext(Unit.Default); break;
                    case Arrow.Left: leftArrowDownSubject.OnNext(Unit.Default); break;
                }
            }
        }
        else
        {
            inputTimer = 0;
            isGotInitInterval = false;
        }
        beforeArrow = currentArrow;

        // Fires once on the frame the axis crosses outward, separate from the repeat timer, so a
        // short tap gives exactly one event.
        if (beforeStickVertical < TriggerThreshold && currentVertiacal > TriggerThreshold) { upArrowDownSubject.OnNext(Unit.Default); }
        if (beforeStickVertical > -TriggerThreshold && currentVertiacal < -TriggerThreshold) { downArrowDownSubject.OnNext(Unit.Default); }
        if (beforeStickHorizontal < TriggerThreshold && currentHorizontal > TriggerThreshold) { rightArrowDownSubject.OnNext(Unit.Default); }
        if (beforeStickHorizontal > -TriggerThreshold && currentHorizontal < -TriggerThreshold) { leftArrowDownSubject.OnNext(Unit.Default); }
        beforeStickVertical = currentVertiacal;
        beforeStickHorizontal = currentHorizontal;

        if (Input.GetButtonDown("Up")) { upArrowDownSubject.OnNext(Unit.Default); }
        if (Input.GetButtonDown("Down")) { downArrowDownSubject.OnNext(Unit.Default); }
        if (Input.GetButtonDown("Right")) { rightArrowDownSubject.OnNext(Unit.Default); }
        if (Input.GetButtonDown("Left")) { leftArrowDownSubject.OnNext(Unit.Default); }
        if (Input.GetButtonDown("Decision")) { decitionButtonDownSubject.OnNext(Unit.Default); }
        if (Input.GetButtonDown("Back")) { cancelButtonDownSubject.OnNext(Unit.Default); }

        var currentRightTriggerValue = Input.GetAxisRaw("RightTrigger");
        // Down fires on the rising crossing and Up on the falling one, so each press and each
        // release gives one event.
        if (beforeRightTriggerValue < TriggerThreshold && currentRightTriggerValue > TriggerThreshold) { rightTriggerDownSubject.OnNext(Unit.Default); }
        if (beforeRightTriggerValue > TriggerThreshold && currentRightTriggerValue < TriggerThreshold) { rightTriggerUpSubject.OnNext(Unit.Default); }
        beforeRightTriggerValue = currentRightTriggerValue;

        var currentLeftTriggerValue = Input.GetAxisRaw("LeftTrigger");
        if (beforeLeftTriggerValue < TriggerThreshold && currentLeftTriggerValue > TriggerThreshold) { leftTriggerDownSubject.OnNext(Unit.Default); }
        if (beforeLeftTriggerValue > TriggerThreshold && currentLeftTriggerValue < TriggerThreshold) { leftTriggerUpSubject.OnNext(Unit.Default); }
        beforeLeftTriggerValue = currentLeftTriggerValue;
    }

    /// <summary>
    /// 現在の移動方法を獲得
    /// </summary>
    Arrow CurrentInputArrow(float currentHorizontal, float currentVertiacal)
    {
        // Needs both last and current frame past the threshold, so the crossing frame itself
        // returns Invalid; when two directions are held, Up beats Down, Down beats Right, and
        // Right beats Left.
        if (beforeStickVertical > TriggerThreshold && currentVertiacal > TriggerThreshold) { return Arrow.Up; }
        if (beforeStickVertical < -TriggerThreshold && currentVertiacal < -TriggerThreshold) { return Arrow.Down; }
        if (beforeStickHorizontal > TriggerThreshold && currentHorizontal > TriggerThreshold) { return Arrow.Right; }
        if (beforeStickHorizontal < -TriggerThreshold && currentHorizontal < -TriggerThreshold) { return Arrow.Left; }

        return Arrow.Invalid;
    }
}
