/*
 * Joins the ResultSentence of each skill effect into one string, one line per effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class SkillEffectResultGenerator 
{

    public static string Result(IEnumerable<ISkillEffect> effects)
    {
        string result = "";
        foreach (var effect in effects)
        {
            // A line feed follows each sentence; the last character is trimmed below, and with no
            // effects an empty string is returned.
            result += effect.ResultSentence + TextPreset.LinefeedCode;
        }
        //余分な部分を削減
        if (result.Length > 0) result = result.Remove(result.Length - 1, 1);
        return result;
    }
}
