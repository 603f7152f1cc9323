/*
 * Keeps the list of active state effects. Each added effect is removed when its own timer reports
 * elapsed, and every add and removal is broadcast. Searches filter the live list by effect type or
 * by the parameter a ParameterChangeEffect targets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;



/// <summary>
/// ステートエフェクトの管理
/// </summary>
public class StateEffectManager
{
    List<IStateEffect> stateEffects = new List<IStateEffect>();

    Subject<IStateEffect> addEffectSubject = new Subject<IStateEffect>();
    public IObservable<IStateEffect> OnAddEffect => addEffectSubject;

    Subject<IStateEffect> removeEffectSubject = new Subject<IStateEffect>();
    public IObservable<IStateEffect> OnRemoveEffect => removeEffectSubject;

    /// <summary>
    /// エフェクトの追加
    /// </summary>
    /// <param name="effect"></param>
    public void EffectAdd(IStateEffect effect)
    {
        stateEffects.Add(effect);
        addEffectSubject.OnNext(effect);

        // Removal is tied to each effect's timer; when the timer elapses, the effect leaves the
        // list and OnRemoveEffect fires.
        effect.Timer.OnElapse.Subscribe(_ =>
        {
            stateEffects.Remove(effect);
            removeEffectSubject.OnNext(effect);
        });
    }

    /// <summary>
    /// エフェクトの検索
    /// </summary>
    /// <param name="effectType"></param>
    /// <returns></returns>
    public IEnumerable<IStateEffect> SearchEffectsByType(StateEffectType effectType)
    {
        // Lazily evaluated, so enumeration reflects the list as it is at that moment.
        return stateEffects.Where(value => value.StateEffectType == effectType);
    }

    public IEnumerable<ParameterChangeEffect> SearchParameterChangeEffects(ParameterType parameterType)
    {
        // Non-ParameterChangeEffect entries are skipped before the cast, so the Select cast does
        // not fail.
        return stateEffects
            .Where(value => value is ParameterChangeEffect && ((ParameterChangeEffect)value).TargetParameterType == parameterType)
            .Select(effect => (ParameterChangeEffect)effect);
    }
}
