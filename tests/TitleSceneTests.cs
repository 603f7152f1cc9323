// The title job through the Player's own Title builder and frame loop, and the rules it rests on:
// its cell, rich-text stepping, input names in sentences, BGM cross-fade and looping sound effects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the title and check scenes, plus the step display, input-name, music and sound-effect
/// helpers, by advancing the engine clock with Engine.RunSeconds and Engine.Step and by feeding
/// text commands through Program.Execute and Run. Assertions read displayed text through Shown,
/// components through Find, private fields through SceneKit.Get, and logged output through the
/// inherited lines list. Each test builds its own scene or helper objects. OpenTitleMenu is the
/// shared route from loading the title to its command menu. Waits are sized so that the fade or
/// step being checked is either finished or partway through when the assertion runs.
/// </summary>
public class TitleSceneTests : EngineTest
{
    // The title as the program runs it, up to its menu; the Field load itself stands for the Field scene.
    void OpenTitleMenu()
    {
        // An empty Field scene gives the title's transition something to load, so a test can
        // confirm the load without building the real field.
        Engine.RegisterScene("Field", () => { });
        Engine.LoadScene("Title");
        // One second lets the title reach its press-to-start prompt before the keyboard decision
        // press.
        Engine.RunSeconds(1);
        Assert.Contains("『Enter』", Shown("GameStartText"));
        // This press dismisses the prompt, and the 0.2 second wait lets the command menu show its
        // entries.
        Program.Execute("press Decision_Keyboard");
        Engine.RunSeconds(0.2f);
    }

    [Fact]
    public void NewGameWithoutSaveReachesTheFieldLoad()
    {
        OpenTitleMenu();
        // The selected entry is wrapped in <b>, and with no save file the menu has three entries.
        Assert.Equal("<b>はじめから</b>\nクレジット\nゲーム終了", Shown("CommandText"));

        Program.Execute("press Decision");
        Engine.RunSeconds(0.8f);
        // At 0.8 seconds the load text has only begun stepping, so only its opening characters are
        // checked.
        Assert.StartsWith("『ロ", Shown("LoadText"));
        // Two more seconds are enough for the Field scene to become current and for its [Scene]
        // line to be logged.
        Engine.RunSeconds(2);
        Assert.Equal("Field", Engine.CurrentScene);
        Assert.Contains("[Scene] Field", lines);
    }

    [Fact]
    public void WithASaveContinueIsOfferedFirst()
    {
        // A default SaveDataSetting written as JSON to the settings path is enough for a fourth
        // entry to appear at the top of the menu.
        File.WriteAllText(SaveData.SaveDataDirectory.SaveSettingPath, JsonUtility.ToJson(new SaveDataSetting()));
        OpenTitleMenu();
        Assert.Equal("<b>つづきから</b>\nさいしょから\nクレジット\nゲーム終了", Shown("CommandText"));

        // Down moves the bold marker one entry further.
        Program.Execute("press Down");
        Assert.Equal("つづきから\n<b>さいしょから</b>\nクレジット\nゲーム終了", Shown("CommandText"));
    }

    [Fact]
    public void EndFadesOutAndQuits()
    {
        OpenTitleMenu();
        // Up from the first entry wraps around to the last one.
        Program.Execute("press Up");
        Assert.Equal("はじめから\nクレジット\n<b>ゲーム終了</b>", Shown("CommandText"));
        Program.Execute("press Decision");
        // 0.6 seconds covers the fade-out that comes before the quit request.
        Engine.RunSeconds(0.6f);
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void TitleCellWithoutItsSpriteIsHiddenWhenAGaussianBlurIsSet()
    {
        Engine.LoadScene("Title");
        // The blur is set one second after the title loads, and the 0.1 second wait gives the cell
        // a frame to react.
        Run("wait 1", "set TitleCell gaussianBlurIntensity 100", "wait 0.1");
        Assert.False(Find<Renderer>("TitleCell").enabled);
    }

    [Fact]
    public void TextStepDisplayNeverShowsAHalfWrittenTagAndSkipCompletes()
    {
        const string sentence = "<color=red>赤い</color>文字と<b>太字</b>と<size=40>大きな</size>文";
        // The display adds characters at 0.02 second intervals.
        var display = Scenes.StepDisplay("Step", null, 0.02f);
        var text = display.GetComponent<Text>();
        bool called = false;
        display.SetUp(sentence, callback: () => called = true);
        var shown = new List<string>();
        // Sixty frames are recorded so that partly written states are caught.
        for (int i = 0; i < 60; i++) { Engine.Step(); shown.Add(text.text); }

        Assert.Contains(shown, s => s.Length > 0 && s != sentence);
        foreach (var s in shown)
        {
            // 見えるタグは文のタグそのもので、開始と終了が対になっている
            var open = new Stack<string>();
            // Group 1 holds the optional slash and group 2 the tag name. Each opening tag is
            // pushed, and each closing tag must match the most recent open one.
            foreach (Match tag in Regex.Matches(s, "<(/?)(\\w+)[^<>]*>"))
            {
                Assert.Contains(tag.Value, sentence);
                if (tag.Groups[1].Value == "") open.Push(tag.Groups[2].Value);
                else Assert.Equal(open.Pop(), tag.Groups[2].Value);
            }
            Assert.Empty(open);
            // After whole tags are removed, no stray angle bracket may remain, so no tag was cut
            // in half.
            Assert.DoesNotMatch("[<>]", Regex.Replace(s, "<[^<>]*>", ""));
        }
        Assert.False(called);

        // Skip writes the whole sentence at once and runs the callback that stepping had not
        // reached.
        display.Skip();
        Assert.Equal(sentence, text.text);
        Assert.True(called);
        Assert.True(display.IsDisplayedSentence);
    }

    [Fact]
    public void AddedSentencesStepAfterTheShownOnesWithinTheHeadAndFoot()
    {
        var display = Scenes.StepDisplay("Step", null, 0.02f);
        var text = display.GetComponent<Text>();
        int calls = 0;
        // The head "[" and foot "]" stay around the stepped text, and the callback counts
        // completions.
        display.SetUp("一つ目", "[", "]", () => calls++);
        Engine.RunSeconds(0.5f);
        Assert.Equal("[一つ目]", text.text);
        Assert.Equal(1, calls);

        // a finished display is not skipped again, and the new sentence steps with its own length
        display.Add("二つ目です");
        Assert.Equal(1, calls);
        // Two frames add two characters of the new sentence inside the brackets, which gives
        // "[一つ目二つ]".
        Engine.Step();
        Engine.Step();
        Assert.Equal("[一つ目二つ]", text.text);

        display.Skip();
        Assert.Equal("[一つ目二つ目です]", text.text);
        // The callback passed to Add is counted separately, so calls reaching 2 shows that only it
        // ran.
        display.Add("三つ目", () => calls++);
        Engine.RunSeconds(0.5f);
        Assert.Equal("[一つ目二つ目です三つ目]", text.text);
        Assert.Equal(2, calls);
    }

    [Fact]
    public void InputTextProviderReplacesTheInputNamesOfTheGadgetInUse()
    {
        // The gadget type is set before the provider is created, and one Step lets the provider
        // pick it up.
        GadgetTypeManager.type = InputGadgetType.Controller;
        var provider = Scenes.InputTexts();
        Engine.Step();

        Assert.Equal("コントローラー『A』で攻撃、コントローラー『RT』でスキル", provider.Replace("Decisionで攻撃、Skillでスキル"));
        // Switching the target to Keyboard changes the names used by the next Replace.
        provider.DicisionTargetType(InputGadgetType.Keyboard);
        Assert.Equal("キーボード『Esc』で戻る", provider.Replace("Cancelで戻る"));
    }

    [Fact]
    public void BgmCrossFadesToTheNextKeyAndFadeOutReturnsTheKeyPlaying()
    {
        // This sets up the music and sound-effect players with the two named clips.
        Scenes.Audio("Field", "Battle");
        var bgm = SingletonMonoBehaviour<BGMPlayer>.Instance;
        // The music player's sources take turns, so a cross-fade moves the sound from one source
        // to the other.
        var sources = bgm.gameObject.GetComponents<AudioSource>();

        bgm.Play("Field");
        Engine.RunSeconds(1.1f);
        Assert.True(sources[0].isPlaying);
        Assert.Equal(("Field", 1f), (sources[0].clip.name, sources[0].volume));

        bgm.Play("Battle");
        Engine.RunSeconds(0.3f);
        // At 0.3 seconds the outgoing volume lies strictly between silent and full.
        Assert.InRange(sources[0].volume, 0.01f, 0.99f);
        Engine.RunSeconds(0.8f);
        // After 1.1 seconds in total the old source is silent and the second source plays Battle
        // at full volume.
        Assert.Equal(0f, sources[0].volume);
        Assert.Equal(("Battle", 1f), (sources[1].clip.name, sources[1].volume));
        Assert.Contains("[Sound] Battle", lines);

        // FadeOut returns the key that was playing, and 0.6 seconds later its source has stopped.
        Assert.Equal("Battle", bgm.FadeOut(0.5f));
        Engine.RunSeconds(0.6f);
        Assert.False(sources[1].isPlaying);

        // a fluctuating track stops fluctuating when it fades out
        bgm.Play("Field", 0.5f, true);
        Engine.RunSeconds(0.6f);
        Assert.Equal("Field", bgm.FadeOut(0.5f));
        Engine.RunSeconds(0.6f);
        Assert.False(sources[0].isPlaying);
    }

    [Fact]
    public void LoopingSoundEffectPlaysUntilStopped()
    {
        Scenes.Audio();
        var se = SingletonMonoBehaviour<SoundEffectPlayer>.Instance;
        // Returns the playing source with that clip, or null when none is playing.
        Func<AudioSource> looping = () => se.gameObject.GetComponents<AudioSource>().FirstOrDefault(s => s.isPlaying && s.clip.name == "SelectingSkill");

        se.LoopPlay("SelectingSkill");
        // The second call with the same key comes before any stop.
        se.LoopPlay("SelectingSkill");
        Engine.RunSeconds(2);
        Assert.True(looping().loop);

        se.LoopStop("SelectingSkill");
        // After LoopStop no source plays the clip.
        Assert.Null(looping());
    }

    [Fact]
    public void CheckSceneLogsTheControllerAndStepsItsRichSentence()
    {
        Engine.LoadScene("Check");
        // Up logs "up" at once, while "fire" appears only after the right trigger axis and a short
        // wait.
        Program.Execute("press Up");
        Assert.Contains("up", lines);
        Assert.DoesNotContain("fire", lines);
        Program.Execute("axis RightTrigger 1");
        Program.Execute("wait 0.1");
        Assert.Contains("fire", lines);

        Engine.RunSeconds(3);
        // At three seconds the sized section is still being stepped, and after eight seconds in
        // total the trailing text has been written.
        Assert.Matches("^<color=#ff8080>赤い</color>文字と<b>太字</b>、<size=40>[^<]+</size>$", Shown("RichStepText"));
        Engine.RunSeconds(5);
        Assert.EndsWith("</size>文字を一文字ずつ", Shown("RichStepText"));
    }

    [Fact]
    public void CheckSceneSetChangesASerializedValueAndSendsOnValidateAsTheInspectorDoes()
    {
        Engine.LoadScene("Check");
        var blur = Find<BlurCalcurator>("BlurCell");
        // These local functions read the private blur material's weights and the renderer
        // material's private property table, looked up by shader property ID.
        float[] Weights() => SceneKit.Get<Material>(blur, "blurMaterial").GetFloatArray("_Weights");
        object Texture(string property) => SceneKit.Get<Dictionary<int, object>>(SceneKit.Get<Renderer>(blur, "rend").material, "properties")[Shader.PropertyToID(property)];

        Run("set BlurCell blurIntensity 100", "wait 0.1");
        var weightsFor100 = Weights();
        Run("set BlurCell blurIntensity 400", "wait 0.1");
        Assert.Equal(400f, SceneKit.Get<float>(blur, "blurIntensity"));
        // A higher intensity lowers the centre weight. The centre plus twice the side weights
        // equals 1 to four decimal places, so a centre of 0.2 leaves side weights summing to 0.4.
        Assert.True(Weights()[0] < weightsFor100[0]);
        Assert.Equal(1f, Weights()[0] + 2 * Weights().Skip(1).Sum(), 4);
        // Both texture slots hold RenderTexture results after the blur runs.
        Assert.IsType<RenderTexture>(Texture("_MainTex"));
        Assert.IsType<RenderTexture>(Texture("_EmissionMap"));

        // CellParameterProviderTest reads the cell's values each frame
        Run("set CheckCell emissionIntensity 2", "wait 0.1");
        Assert.Equal(2f, SceneKit.Get<Dictionary<int, object>>(Find<Renderer>("CheckCell").sharedMaterial, "properties")[Shader.PropertyToID("_EmissionIntensity")]);

        // a line the Player cannot take is reported, and the program goes on
        Run("set BlurCell weights 1", "set Nowhere blurIntensity 1", "set CheckCell isPortrait maybe", "axis Horizontal fast", "wait soon");
        Assert.Equal(new[] { "set BlurCell weights 1", "set Nowhere blurIntensity 1", "set CheckCell isPortrait maybe", "axis Horizontal fast", "wait soon" },
            lines.Where(l => l.StartsWith("unknown command: ")).Select(l => l["unknown command: ".Length..]));
    }
}
