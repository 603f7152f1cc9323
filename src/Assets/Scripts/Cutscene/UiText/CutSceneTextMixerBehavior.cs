/*
 * A mixer for CutSceneTextTrack that gives each clip behaviour the track's bound Text when the
 * graph starts; it does nothing when no Text is bound.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

public class CutSceneTextMixerBehavior : PlayableBehaviour
{
    public Text bindingCutSceneText;
    public override void OnGraphStart(Playable playable)
    {
        if (bindingCutSceneText == null)
            return;

        int inputCount = playable.GetInputCount ();
        
        for (int i = 0; i < inputCount; i++)
        {
            ScriptPlayable<CutSceneTextBehaviour> inputPlayable = (ScriptPlayable<CutSceneTextBehaviour>) playable.GetInput(i);
            CutSceneTextBehaviour input = inputPlayable.GetBehaviour ();
            
            input.CutSceneText = bindingCutSceneText;
        }
    }
}
