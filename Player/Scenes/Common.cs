// The parts that every scene holds: its BGMPlayer and SoundEffectPlayer (SingletonMonoBehaviour finds
// the scene's one), the typed input (PlayerInput and InputReceiver) and the fade.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>BGMPlayer with a looping clip for each key, and SoundEffectPlayer with every sound effect.</summary>
    public static void Audio(params string[] bgmKeys)
    {
        var bgm = SceneKit.Make("BGMPlayer");
        var sounds = bgmKeys.Select(key => Sound(key, 60f)).ToArray();
        var sources = new[] { bgm.AddComponent<AudioSource>(), bgm.AddComponent<AudioSource>() };
        foreach (var source in sources) source.loop = true;
        SceneKit.Add<BGMPlayer>(bgm, "soundDatas", sounds, "bgmSource1", sources[0], "bgmSource2", sources[1]);

        var se = SceneKit.Make("SoundEffectPlayer");
        var database = SceneKit.Asset<SoundEffectDatabase>("SoundEffectDatabase.json");
        foreach (var data in database.Datas) SceneKit.Set(data, "clip", SceneKit.Clip(data.DataKey, 0.5f));
        SceneKit.Add<SoundEffectPlayer>(se, "database", database,
            "sources", Enumerable.Range(0, 8).Select(_ => se.AddComponent<AudioSource>()).ToList());
    }

    static SoundData Sound(string key, float seconds)
    {
        return SceneKit.Set(new SoundData(), "dataKey", key, "clip", SceneKit.Clip(key, seconds));
    }

    public static InputReceiver Input()
    {
        var input = SceneKit.Make("Input");
        return SceneKit.Add<InputReceiver>(input, "input", input.AddComponent<PlayerInput>());
    }

    public static FadeManager Fade(bool blackOut = true)
    {
        var fade = SceneKit.Make("FadePanel");
        var manager = SceneKit.Add<FadeManager>(fade, "isBlackOutInitial", blackOut);
        SceneKit.Add<FadePanelViewer>(fade, "image", fade.AddComponent<Image>(), "fadeManager", manager);
        return manager;
    }

    /// <summary>A Text on its own object, as the scene's UI holds them.</summary>
    public static Text Text(string name, Transform parent = null, string text = "")
    {
        var label = SceneKit.Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A blank placeholder sprite of a size.</summary>
    public static Sprite Sprite(int width = 64, int height = 64)
    {
        return UnityEngine.Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
    }
}
