/*
 * Base for input handlers: every input event is a virtual no-op. A subclass overrides only the
 * events it reacts to, and a caller can send any event to any handler.
 */
using UnityEngine;
using UniRx;

/// <summary>
/// 各入力イベントへの親クラス
/// => 呼び出されるべき入力イベントのみ定義されているように
/// </summary>
public abstract class InputControll
{
    public virtual void ChangeVerticalAxis(float value) { }
    public virtual void ChangeHorizontalAxis(float value) { }
    public virtual void UpButtonDown() { }
    public virtual void DownButtonDown() { }
    public virtual void RightButtonDown() { }
    public virtual void LeftButtonDown() { }
    public virtual void DicisionButtonDown() { }
    public virtual void CancelButtonDown() { }
    public virtual void RightTriggerDown() { }
    public virtual void RightTriggerUp() { }
    public virtual void LeftTriggerDown() { }
    public virtual void LeftTriggerUp() { }
}
