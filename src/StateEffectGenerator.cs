/*
 * Creates a parameter change effect with a fresh timer of the given interval and adds it to the
 * target's state effects.
 */
using UnityEngine;

public static class StateEffectGenerator 
{
    public static void Generate(CharacterEntity target,ParameterType type,float interval,int intensity)
    {
        var timer = new StateEffectTimer(interval);
        var effect = new ParameterChangeEffect(type, timer, intensity);
        target.StateEffectManager.EffectAdd(effect);
    }
}
