// The host program: the part that Unity's player does for this game. It registers a builder for
// each scene, starts the first one, runs the frame loop and feeds the commands typed on standard
// input (see README.md, "Play").
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        Scenes.Register();
        Engine.LoadScene(args.Length > 0 ? args[0] : "Title");
        Engine.Step();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (!Execute(line)) break;
        }
        return 0;
    }

    /// <summary>Runs one typed command; false when it ends the program.</summary>
    public static bool Execute(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        switch (words[0])
        {
            case "press" when words.Length == 2:
                Input.PressButton(words[1]);
                Engine.Step();
                break;
            case "axis" when words.Length == 3 && Number(words[2], out var value):
                Input.SetAxis(words[1], value);
                break;
            case "wait" when words.Length == 2 && Number(words[1], out var seconds):
                var frames = (int)Math.Round(seconds / Engine.FrameStep);
                for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Step();
                break;
            case "show":
                Engine.Print("[" + Engine.CurrentScene + "]");
                foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text)))
                    Engine.Print(text.gameObject.name + ": " + text.text);
                break;
            case "set" when words.Length == 4 && Inspect(words[1], words[2], words[3]):
                break;
            case "quit":
                return false;
            default:
                Engine.Print("unknown command: " + line);
                break;
        }
        return !Engine.QuitRequested;
    }

    static bool Number(string word, out float value) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    /// <summary>
    /// The inspector's part: sets the serialized field (a number or a bool) of the component that has it on the active
    /// object of that name, then sends that component OnValidate as the editor does. False when nothing matches.
    /// </summary>
    static bool Inspect(string objectName, string fieldName, string text)
    {
        var (component, field) = UnityEngine.Object.FindObjectsOfType<Component>().Where(c => c.gameObject.name == objectName)
            .Select(c => (c, SceneKit.FieldOf(c, fieldName))).FirstOrDefault(pair => IsSerialized(pair.Item2));
        var type = field == null ? TypeCode.Empty : Type.GetTypeCode(field.FieldType);
        object value;
        if (type == TypeCode.Boolean && bool.TryParse(text, out var flag)) value = flag;
        else if (type >= TypeCode.SByte && type <= TypeCode.Decimal && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
        {
            try { value = Convert.ChangeType(number, type, CultureInfo.InvariantCulture); }
            catch (OverflowException) { return false; }
        }
        else return false;
        field.SetValue(component, value);
        Engine.Validate(component);
        return true;
    }

    static bool IsSerialized(FieldInfo field) => field != null && (field.IsPublic || field.IsDefined(typeof(SerializeField)));
}
