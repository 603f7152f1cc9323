// The host program: the part that Unity's player does for this game. It registers a builder for
// each scene, starts the first one, runs the frame loop and feeds the commands typed on standard
// input (see README.md, "Play").
using System;
using System.Globalization;
using System.Linq;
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
            case "axis" when words.Length == 3:
                Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "wait" when words.Length == 2:
                var frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Engine.FrameStep);
                for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Step();
                break;
            case "show":
                Engine.Print("[" + Engine.CurrentScene + "]");
                foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text)))
                    Engine.Print(text.gameObject.name + ": " + text.text);
                break;
            case "quit":
                return false;
            default:
                Engine.Print("unknown command: " + line);
                break;
        }
        return !Engine.QuitRequested;
    }
}
