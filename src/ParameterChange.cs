/*
 * Raises or lowers one parameter of the actor or of its target for a set time by passing the
 * values to StateEffectGenerator; ResultSentence gives the same effect as text.
 */
using UnityEngine;

public class ParameterChange : ISkillEffect
{
    private ParameterType targetParameterType;
    private int intensity;
    private float interval;
    private bool isTarget;

    public ParameterChange(ParameterType targetParameterType,float interval,int intensity,bool isTarget)
    {
        this.targetParameterType = targetParameterType;
        this.intensity = intensity;
        this.interval = interval;
        this.isTarget = isTarget;
    }

    public SkillEffectType Type => SkillEffectType.ParameterChange;

    public string ResultSentence
    {
        get
        {
            string targetText = "";
            if (isTarget) targetText = "Target";
            else targetText = "Self";

            string intensityText = "";
            // Zero intensity also counts as Down.
            if (intensity > 0) intensityText = "Up";
            else intensityText = "Down"; 

            // With isTarget true, intensity -5 and interval 3, this reads "ToTarget Down <type> -5
            // 3s", so the sign stays in the number.
            return "To" + targetText + " " + intensityText + " " + targetParameterType.ToString() + " " + intensity + " " + interval + "s"; 
        }
    }

    public void Effect(CharacterEntity Actor)
    {
        if (isTarget)
        {
            // The target is read from the actor when Effect runs, not when the skill is built.
            StateEffectGenerator.Generate(Actor.Target, targetParameterType, interval, intensity);
        }
        else
        {
            StateEffectGenerator.Generate(Actor, targetParameterType, interval, intensity);
        }
    }
}
