/*
 * Timer for state effects that raises OnElapse, after the base update, on every Update in which
 * IsElapsed holds.
 */
using UnityEngine;
using UniRx;

public class StateEffectTimer : AbstractTimer
{
    private float interval;
    public override float Interval { get { return interval; } }
    protected override float AddPerSecond => (1.0f);

    public StateEffectTimer(float interval)
    {
        this.interval = interval;
    }

    public override void Update()
    {
        base.Update();

        if (!IsElapsed) return;

        elapseSubject.OnNext(Unit.Default);
    }
}
