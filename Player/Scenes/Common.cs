// The parts that every scene holds: its BGMPlayer and SoundEffectPlayer (SingletonMonoBehaviour finds
// the scene's one), the typed input (PlayerInput and InputReceiver) and the fade; and the UI, cell and camera parts that
// several scenes hold.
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

    /// <summary>A TextStepDisplay with its Text on one object.</summary>
    public static TextStepDisplay StepDisplay(string name, Transform parent, float intervalOfChar = 0.1f)
    {
        var text = Text(name, parent);
        return SceneKit.Add<TextStepDisplay>(text.gameObject, "displayText", text, "intervalOfChar", intervalOfChar);
    }

    public static Image Image(string name, Transform parent) => SceneKit.Make(name, parent).AddComponent<Image>();

    /// <summary>A gauge: an Image whose fill a UiImageFiller sets.</summary>
    public static UiImageFiller Filler(string name, Transform parent)
    {
        var image = Image(name, parent);
        return SceneKit.Add<UiImageFiller>(image.gameObject, "image", image);
    }

    /// <summary>The names of the inputs of the keyboard and the controller, put into sentences.</summary>
    public static InputTextProvider InputTexts()
    {
        return SceneKit.Add<InputTextProvider>(SceneKit.Make("InputTextProvider"),
            "keyboradData", SceneKit.Asset<InputTextData>("InputTextKeyboard.json"),
            "controllerData", SceneKit.Asset<InputTextData>("InputTextController.json"));
    }

    public static Material Material(string shader) => new Material(Shader.Find(shader));

    /// <summary>A cut cell: its parameter, the provider that draws it, and the Animator that a cut's track binds.</summary>
    public static T Cell<T>(string name, Transform parent, out Animator animator) where T : Component
    {
        var cell = SceneKit.Make(name, parent);
        var parameter = cell.AddComponent<T>();
        SceneKit.Add<CellParameterProvider>(cell, "rend", cell.AddComponent<Renderer>(), "shader", Shader.Find("Custom/Cell"),
            "gaussianBlurMaterial", Material("Custom/GaussianBlur"));
        animator = cell.AddComponent<Animator>();
        return parameter;
    }

    /// <summary>A camera 10 units behind its parent, with the CameraController's effect materials.</summary>
    public static CameraController EffectCamera(string name, Transform parent)
    {
        var camera = SceneKit.Make(name, parent);
        var position = new Vector3(0, 0, -10);
        camera.transform.localPosition = position;
        return SceneKit.Add<CameraController>(camera, "cameraEntity", camera.AddComponent<Camera>(), "initialPos", position,
            "blur", Material("Custom/Blur"), "diffusion", Material("Custom/Diffusion"), "chromaticAberration", Material("Custom/ChromaticAberration"),
            "radialBlur", Material("Custom/RadialBlur"), "slowEffect", Material("Custom/SlowEffect"));
    }

    /// <summary>A blank placeholder sprite of a size.</summary>
    public static Sprite Sprite(int width = 64, int height = 64)
    {
        return UnityEngine.Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
    }
}
