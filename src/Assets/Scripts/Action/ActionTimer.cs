/*
 * Timer whose fill rate is the speed parameter after any active speed-changing state effects are
 * applied; each Update advances the base timer and, once it has elapsed, emits a tick and restarts
 * it.
 */
using UniRx;

public class ActionTimer : AbstractTimer
{
    private ParameterEntity speed;
    private StateEffectManager stateEffectManager;

    public override float Interval => 100f;

    /// <summary>
    /// Evaluated each time it is read, so the effects active at that moment are the ones applied.
    /// </summary>
    protected override float AddPerSecond
    {
        get
        {
            var paramterChangeEffects =
                stateEffectManager.SearchParameterChangeEffects(ParameterType.Speed);

            return EffectedParameterCulculator.Culculate(speed, paramterChangeEffects);
        }
    }

    public ActionTimer(ParameterEntity speed, StateEffectManager stateEffectManager)
    {
        this.speed = speed;
        this.stateEffectManager = stateEffectManager;
    }

    public override void Update()
    {
        base.Update();

        if (!IsElapsed)
        {
            return;
        }

        elapseSubject.OnNext(Unit.Default);

        Reset();
    }
}
