/*
 * One selectable direction sector for a value, with a delegate deciding whether the value can be
 * chosen. IsSelecting tests an angle against the sector, and OutputSet tells subscribers the
 * target was chosen.
 */
using System;
using UniRx;



/// <summary>
/// 方向選択で選択されるTarget
/// </summary>
public class AxisSelectTarget<T>
{
    public T Origin { get; private set; }
    public float RadMin { get; private set; }
    public float RadMax { get; private set; }

    Subject<Unit> setSubject = new Subject<Unit>();
    public IObservable<Unit> OnSet => setSubject;

    /// <summary>
    /// Evaluated again on each read of IsSettable, so the answer follows the current state of
    /// Origin.
    /// </summary>
    System.Func<T, bool> isSettable;

    public AxisSelectTarget(T value, System.Func<T, bool> isSettable, float radMin, float radMax)
    {
        Origin = value;
        this.isSettable = isSettable;
        RadMin = radMin;
        RadMax = radMax;
    }

    /// <summary>
    /// 実行可能か
    /// </summary>
    public bool IsSettable => isSettable(Origin);

    /// <summary>
    /// プレイヤーの選択中か
    /// </summary>
    public bool IsSelecting(float rad)
    {
        // A sector whose RadMin is greater than RadMax wraps around; with 5.5 to 0.5, an angle of
        // 6.0 or 0.3 is inside and 3.0 is not. Both bounds count as inside.
        if (RadMin > RadMax)
        {
            if (rad >= RadMin)
            {
                return true;
            }
            else if (rad <= RadMax)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            // A normal sector excludes both bounds; with 1 to 2, an angle of 1.5 is inside, but 1
            // and 2 are not.
            if (rad >= RadMax)
            {
                return false;
            }
            else if (rad <= RadMin)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

    }

    /// <summary>
    /// Only notifies subscribers; nothing else changes.
    /// </summary>
    public void OutputSet()
    {
        setSubject.OnNext(Unit.Default);
    }
}
