// The Title scene, as its Unity scene file would hold it.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Builds the Title scene: input, fade, title texts and windows, the loader for the Field scene
    /// and a title cell, then last GameInitializer, which receives the input, fade, viewer, cell
    /// parameter and loader.
    /// </summary>
    public static void Title()
    {
        Audio("Title");
        var input = Input();
        var fade = Fade();
        var canvas = SceneKit.Make("Canvas").transform;

        var inputText = InputTexts();

        var startText = Text("GameStartText", canvas);
        var commandDisplay = StepDisplay("CommandText", canvas);
        var checkWindow = SceneKit.Make("InitializeCheckWindow", canvas).AddComponent<RectTransform>();
        Text("InitializeCheckText", checkWindow, "セーブデータを消して最初から始めますか？");
        // The signs are passed as object[] in the order No, Yes, so index 0 is No.
        var signs = new object[] { CheckSign("No", checkWindow, "いいえ"), CheckSign("Yes", checkWindow, "はい") };
        var creditWindow = SceneKit.Make("CreditWindow", canvas).AddComponent<RectTransform>();
        Text("CreditText", creditWindow, "Evreto\n企画・プログラム・グラフィック・サウンド：Evreto制作チーム\nUnity / UniRx / DOTween");

        var viewer = SceneKit.Add<TitleUiViewer>(SceneKit.Make("TitleUiViewer", canvas),
            "gameStartText", startText,
            "inputTextProvider", inputText,
            "commandDisplay", commandDisplay,
            "reStartText", "つづきから", "initStartText", "はじめから", "resetStartText", "さいしょから",
            "creditText", "クレジット", "gameEndText", "ゲーム終了",
            "initializeCheckWindow", checkWindow, "initializeCheckSign", signs, "creditWindow", creditWindow);

        var load = SceneKit.Make("SceneLoad", canvas);
        // The loader is set to load the Field scene and shows progress through the LoadAmount
        // image and the LoadText display.
        var loader = SceneKit.Add<SceneLoadController>(load, "loadSceneName", "Field",
            "loadAmountView", Image("LoadAmount", load.transform),
            "loadTextDisplay", StepDisplay("LoadText", load.transform),
            "loadingText", "ロード中", "loadedText", "ロード完了");

        var cell = SceneKit.Make("TitleCell");
        // The cell parameter takes its values from TitleCellParameter.json; the same parameter
        // goes to GameInitializer together with the title cell colour.
        var parameter = SceneKit.Values(cell.AddComponent<CutCellParameter>(), "TitleCellParameter.json");
        SceneKit.Add<CellParameterProvider>(cell, "rend", cell.AddComponent<Renderer>(), "shader", Shader.Find("Custom/Cell"),
            "gaussianBlurMaterial", Material("Custom/GaussianBlur"));

        SceneKit.Add<GameInitializer>(SceneKit.Make("GameInitializer"), "inputReceiver", input, "fadeManager", fade,
            "titleMenuUiViewer", viewer, "titleCellColor", new Color(0.35f, 0.4f, 0.5f, 1f), "cellParamter", parameter,
            "sceneLoadController", loader);
    }

    /// <summary>A selection sign of the initialize check: its label and the Image that fills while it is selected.</summary>
    static UiImageFiller CheckSign(string name, Transform parent, string label)
    {
        // The label text is a child of the filler's object, so it moves and hides with the sign.
        var sign = Filler(name, parent);
        Text(name + "Text", sign.transform, label);
        return sign;
    }
}
