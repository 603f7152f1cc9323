/*
 * Supplies AbstractTimer with a recast interval in seconds and a per-second rate of 1; passing
 * isSkipped true calls Skip right away.
 */
using UnityEngine;

public class RecastTimer : AbstractTimer
{
    private float interval;
    public override float Interval { get { return interval; } }
    protected override float AddPerSecond => 1.0f;
    /// <summary>
    /// recastTime = 0は即時使用可能に recastTime >0単位は秒
    /// </summary>
    /// <param name="recastTime"></param>
    public RecastTimer(float recastTime,bool isSkipped = false)
    {
        interval = recastTime;
        if (isSkipped) Skip();
    }

    public override void Update()
    {
        // Only the base update runs.
        base.Update();
    }
}
