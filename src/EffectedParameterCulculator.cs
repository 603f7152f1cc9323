/*
 * Scales a parameter by the summed intensity of its active change effects, adding ten percent per
 * point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//Effect(主にState)された時の計算を管轄する
public class EffectedParameterCulculator 
{
    static float effectRate = 0.1f;
    public static int Culculate(ParameterEntity parameter, IEnumerable<ParameterChangeEffect> effects)
    {

        int effectNumber = 0;
        foreach (var effect in effects)
        {
            effectNumber += effect.Intensity;
        }
        // Example: value 50 with intensities 2 and 1 sums to 3, giving (int)(50 * 1.3) = 65; with
        // no effects the value stays 50.
        return (int)(parameter.Value * (effectRate * effectNumber + 1));
    }
}
