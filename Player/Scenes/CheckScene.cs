// The Check scene, as its Unity scene file would hold it: the components made for checking things by hand.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Unlike Battle, no audio, input or fade objects are made; each check stands on its own
    /// object.
    /// </summary>
    public static void Check()
    {
        SceneKit.Make("ControllerTest").AddComponent<ControllerTest>();

        // The text mixes colour, bold and size rich-text tags, and its TextStepDisplay keeps the
        // default interval of 0.1 per character.
        SceneKit.Add<RichStepTest>(SceneKit.Make("RichStepTest"), "display", StepDisplay("RichStepText", SceneKit.Make("Canvas").transform),
            "text", "<color=#ff8080>赤い</color>文字と<b>太字</b>、<size=40>大きな</size>文字を一文字ずつ");

        var blurCell = SceneKit.Make("BlurCell");
        var blurRenderer = blurCell.AddComponent<Renderer>();
        blurRenderer.sharedMaterial = Material("Custom/Cell");
        // The blur check uses the same 512×375 blank sprite and emission-map size as Battle's
        // effect cell.
        SceneKit.Add<BlurCalcurator>(blurCell, "cell", Sprite(512, 375), "emissionMap", new Texture2D(512, 375),
            "blurMaterial", Material("Custom/GaussianBlur"), "rend", blurRenderer);

        var cell = SceneKit.Make("CheckCell");
        // SceneKit.Values takes the new CutCellParameter and CheckCellParameter.json, and the
        // sprite and emission map are then set on what it returns.
        SceneKit.Set(SceneKit.Values(cell.AddComponent<CutCellParameter>(), "CheckCellParameter.json"),
            "cellSprite", Sprite(512, 375), "emissionMap", new Texture2D(512, 375));
        // This uses the same renderer, Custom/Cell shader and blur material that Cell gives a
        // CellParameterProvider, but with no Animator.
        SceneKit.Add<CellParameterProviderTest>(cell, "rend", cell.AddComponent<Renderer>(), "shader", Shader.Find("Custom/Cell"),
            "gaussianBlurMaterial", Material("Custom/GaussianBlur"));
    }
}
