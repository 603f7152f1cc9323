using UnityEngine;




/// <summary>
/// 何秒後に何かを終了するTimer
/// </summary>
public class ActionWaitTimer : AbstractTimer
{

    float interval;
    public override float Interval => interval;

    protected override float AddPerSecond => 1f;

    public void Reset(float interval)
    {
        // Base Reset runs before the new interval is stored; AddPerSecond is fixed at 1.
        Reset();
        this.interval = interval;
    }
}
