/*
 * Builds framed log strings: an action entry labelled by the acting side, and result lines
 * prefixed with a line feed so they stack under an entry.
 */
using UnityEngine;

public class ActionLogGenerator
{
    public static string Log(ActionData data)
    {
        string type = "";
        // Character types other than Player and Enemy get an empty label.
        switch (data.Actor.Parameter.Type)
        {
            case CharacterType.Player:
                type = "自分";
                break;
            case CharacterType.Enemy:
                type = "殺害対象";
                break;
        }

        var log = "";

        log += data.Action.InformText;


        return TextPreset.TextFrameGenerate(type, log);
    }

    public static string DefaultResultLog(ActionData data)
    {
        return TextPreset.LinefeedCode + TextPreset.TextFrameGenerate("Result", data.Action.DefaultResultText);
    }

    public static string IntereptedResultLog => TextPreset.LinefeedCode + TextPreset.TextFrameGenerate("Result", "Interrupt");

}
