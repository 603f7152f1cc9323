/*
 * A timer whose interval is fixed at construction and whose per-second increment is 1.
 */
using UnityEngine;

public class GenericTimer : AbstractTimer
{
    // 進行時間間隔
    private float interval;
    public override float Interval { get { return interval; } }

    // 1秒ごとに足される値
    protected override float AddPerSecond { get { return 1; } }

    public GenericTimer(float interval)
    {
        this.interval = interval;
    }
}
