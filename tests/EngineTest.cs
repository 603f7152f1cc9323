// What every scene test starts from: a fresh engine with the Player's scenes registered, saves in a
// temporary folder, the game's static providers cleared, and the printed lines kept. A test fails on
// any exception or error the game prints.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Field;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit runs tests of one collection one after another. The engine and the providers are static
/// and would clash if these ran in parallel.
/// </summary>
[Collection("Engine")]
public abstract class EngineTest : IDisposable
{
    /// <summary>
    /// Each test gets its own save folder, so saves never carry over from one test to the next.
    /// </summary>
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "evreto-test-" + Guid.NewGuid().ToString("N"));
    readonly string formerDataPath = Environment.GetEnvironmentVariable("EVRETO_DATA_PATH");
    readonly Action<string> formerPrint = Engine.Print;
    protected readonly List<string> lines = new();

    protected EngineTest()
    {
        // The data path is set first, before the engine is reset and the scenes registered.
        Environment.SetEnvironmentVariable("EVRETO_DATA_PATH", dataPath);
        Engine.Reset();
        Engine.Print = lines.Add;
        Scenes.Register();
        // These statics outlive a test and are reset so each test starts alike.
        LoadSettingProvider.isLoadable = true;
        BeforeFieldDataProvider.data = null;
        BattleSettingDataProvider.Data = null;
        GadgetTypeManager.type = InputGadgetType.Keyboard;
    }

    public void Dispose()
    {
        Engine.Print = formerPrint;
        Environment.SetEnvironmentVariable("EVRETO_DATA_PATH", formerDataPath);
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
        // The check comes after the restores, so a failing assert still leaves the print and the
        // path as they were.
        Assert.DoesNotContain(lines, l => l.StartsWith("[Exception]") || l.StartsWith("[Error]"));
    }

    /// <summary>Runs typed commands as the program does.</summary>
    protected static void Run(params string[] commands)
    {
        foreach (var command in commands) Program.Execute(command);
    }

    /// <summary>The active component of that type on the object of that name (null when there is none).</summary>
    protected static T Find<T>(string name) where T : Component => UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.gameObject.name == name);

    /// <summary>The text of the active Text on the object of that name.</summary>
    protected static string Shown(string name) => Find<Text>(name)?.text;

    protected static FlagManager Flags => SingletonMonoBehaviour<FlagManager>.Instance;

    /// <summary>A SoundEffectPlayer without sounds, for the game's classes that play sound effects.</summary>
    protected static void SilentSoundEffectPlayer()
    {
        // Empty sound lists give the player nothing to play.
        var database = SceneKit.Set(ScriptableObject.CreateInstance<SoundEffectDatabase>(), "datas", new List<SoundEffectData>());
        SceneKit.Add<SoundEffectPlayer>(SceneKit.Make("SoundEffectPlayer"), "sources", new List<AudioSource>(), "database", database);
    }
}
