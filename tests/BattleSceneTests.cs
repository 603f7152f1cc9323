// The battle job through the Player's own Battle builder and frame loop, started as EncountExecutor starts it,
// and the cut tracks and graphics it rests on: cut-scene text, camera shake, particles, cell gaussian blur, para,
// the slow effect.
using System;
using System.Collections.Generic;
using System.Linq;
using Field;
using Field.Event;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.Timeline;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds the battle from the providers StartBattle sets, drives it with Engine.Step,
/// Engine.RunSeconds and Program.Execute commands, and reads the result from Text and Image objects
/// found by name and from the lines the engine printed.
/// </summary>
public class BattleSceneTests : EngineTest
{
    public BattleSceneTests()
    {
        // A fixed seed gives each run the same UnityEngine.Random sequence, so the timings, damage
        // and gauge values asserted below repeat from run to run.
        UnityEngine.Random.InitState(7);
        // The loads of the scenes that a battle ends in stand for those scenes.
        Engine.RegisterScene("Field", () => { });
        Engine.RegisterScene("Title", () => { });
    }

    // As EncountExecutor: the providers set from the field's player and stage, then "Battle" loads.
    static PlayerFieldData StartBattle(int enemyId, params (string key, int value)[] flags)
    {
        // The FlagManager is made before the load so that the battle scene can read the flags
        // passed in.
        var flagManager = SceneKit.Add<FlagManager>(SceneKit.Make("FlagManager"));
        // Without this the FlagManager would be unloaded by Engine.LoadScene("Battle"), and the
        // flags set below would be lost before the battle reads them.
        UnityEngine.Object.DontDestroyOnLoad(flagManager.gameObject);
        // For example, ("TUTORIAL", 3) is what makes
        // TutorialPausesAtItsFirstMarkerAndStepsWithDecision run the tutorial.
        foreach (var (key, value) in flags) flagManager.ProgressFlag(key, value);
        var player = new PlayerFieldData(SceneKit.Make("Player").transform);
        // SceneKit.Add sets the stage's fields from name and value pairs, here its id, its
        // background id, its render effect setting read from JSON, and an empty post-process
        // profile.
        var stage = SceneKit.Add<FieldStage>(SceneKit.Make("Stage"), "id", 1, "backGroundId", 1,
            "renderEffectSetting", SceneKit.Asset<RenderEffectSetting>("RenderEffectSetting.json"),
            "postProcessProfile", ScriptableObject.CreateInstance<PostProcessProfile>());
        // enemyId picks the enemy that is fought. The tests use 1, 2 and 3, and the expected gauge
        // values and logs differ for each.
        var enemy = new EnemyPropParameter(1, enemyId, Vector3.zero);
        BattleSettingDataProvider.Data = new BattleSettingData(player.parameterData, enemy, stage);
        BeforeFieldDataProvider.data = new BeforeFieldData(player, stage.Id, new List<EnemyPropParameter> { enemy }, new IEventData[0], 0);
        // The battle is loaded with time stopped.
        // CameraSlowKeywordIsOnDuringSkillSelectionAndOffAfter later reads a time scale of 1, so
        // the battle scene restores it on its own.
        Time.timeScale = 0;
        Engine.LoadScene("Battle");
        // The battle works on this same PlayerFieldData, so tests can set its HP before the fight
        // or read the fragments it won afterwards.
        return player;
    }

    void RunUntil(string line)
    {
        // Steps at most 60 * 60 = 3600 frames and looks for an exact match among the printed
        // lines. If the line never comes, it returns without failing, and the asserts after it are
        // what fail.
        for (int frame = 0; frame < 60 * 60 && !lines.Contains(line); frame++) Engine.Step();
    }

    [Fact]
    public void WonBattleShowsTheResultThenDecisionLoadsTheField()
    {
        var player = StartBattle(1, ("EncountedInada", 1));
        Engine.RunSeconds(4);
        Assert.Equal("自分=>[通常攻撃]", Shown("ActionLog"));
        // The expected fill is 1 - 30/150 = 0.8, compared to three decimal places.
        Assert.Equal(1 - (40 - 10) / 150f, Find<Image>("EnemyHpGauge").fillAmount, 3);

        // The fight's length is not fixed, so the test waits for the end sound instead of a set
        // time.
        RunUntil("[Sound] BattleEnd");
        Engine.RunSeconds(1);
        Assert.Equal("殺害完了を確認\n LevelUp 1 => 2\n フラグメント 0 => 5", Shown("ActionLog"));
        // The 5 fragments from the log were written into the PlayerFieldData that StartBattle
        // returned.
        Assert.Equal(5, player.FragmentContainer.Value);
        Program.Execute("press Decision");
        Engine.RunSeconds(1);
        // "Field" here is the empty builder registered in the constructor.
        Assert.Equal("Field", Engine.CurrentScene);
    }

    [Fact]
    public void LostBattleLoadsTheTitle()
    {
        // The HP is set on the returned player after the load has been requested. It is low enough
        // that the fight is lost within the 15 s run.
        StartBattle(3).parameterData.CurrentHp = 30;
        Engine.RunSeconds(15);
        Assert.Equal("Title", Engine.CurrentScene);
        // After a loss the battle clears the battle provider, so nothing from the fight is left
        // over.
        Assert.Null(BattleSettingDataProvider.Data);
    }

    [Fact]
    public void TutorialPausesAtItsFirstMarkerAndStepsWithDecision()
    {
        StartBattle(1, ("TUTORIAL", 3));
        Engine.RunSeconds(4);
        Assert.Equal("戦闘に必要な情報についてアナウンスします。", Shown("TutorialText0"));
        Assert.Equal(PlayState.Paused, Find<PlayableDirector>("CutDirector").state);
        // Each Decision moves the tutorial one marker on. The 3 s wait lets the cut reach its next
        // marker before the next press.
        for (int i = 0; i < 4; i++)
        {
            Program.Execute("press Decision");
            Engine.RunSeconds(3);
        }
        Assert.Equal("ゲージが溜まると、演算に基づき自動的に攻撃を行います。対象からの妨害がない限り命中します。", Shown("TutorialText0"));
        // The gauge is still full, so no damage was dealt while the tutorial stepped.
        Assert.Equal(1f, Find<Image>("EnemyHpGauge").fillAmount);

        Program.Execute("press Decision");
        Engine.RunSeconds(3);
        // FindObjectsOfType returns only active objects, so this passes once TutorialText0 has
        // been hidden or destroyed.
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Text>(), text => text.gameObject.name == "TutorialText0");
        Assert.Equal("このゲージは殺害対象の戦闘状態を表します。", Shown("TutorialText1"));
    }

    [Fact]
    public void SkillSetOnTheWheelIsExecutedWhenTheTriggerIsReleased()
    {
        StartBattle(1);
        // Waits for the first hit, then 1.5 s more, so the skill wheel is opened outside that
        // attack's cut.
        RunUntil("[Sound] SlashHit1");
        Engine.RunSeconds(1.5f);
        Program.Execute("axis RightTrigger 1");
        // With the trigger held, Vertical 1 points the wheel at the skill whose name and cost are
        // checked next.
        Program.Execute("axis Vertical 1");
        Engine.RunSeconds(0.5f);
        Assert.Equal("演算強化", Shown("SkillName"));
        Assert.Equal("行動コスト=>[1]", Shown("SkillParameter"));
        Program.Execute("press Decision");
        // The cost of 1 is paid as soon as Decision is pressed, before the trigger is released.
        Assert.Equal("0", Shown("ActionResourceCount"));

        Program.Execute("axis Vertical 0");
        // The chosen skill is executed only when the trigger goes back to 0.
        Program.Execute("axis RightTrigger 0");
        Engine.RunSeconds(1.5f);
        Assert.Equal("自分=>[演算強化]", Shown("ActionLog"));
        // The skill puts a state of intensity 3 on the player, and the loop below waits for it to
        // run out.
        Assert.Equal("3", Shown("PlayerStateIntensity0"));
        // 10 s of battle time: the timers stand still while an action's cut plays
        for (int frame = 0; frame < 30 * 60 && Shown("PlayerStateIntensity0") != ""; frame++) Engine.Step();
        Assert.Equal("", Shown("PlayerStateIntensity0"));
        // The battle must not have ended while the state ran.
        Assert.DoesNotContain("[Sound] BattleEnd", lines);
    }

    [Fact]
    public void AnAttackSkillPlaysItsOwnCut()
    {
        StartBattle(1);
        RunUntil("[Sound] SlashHit1");
        Engine.RunSeconds(1.5f);
        // Horizontal -1 together with Vertical 1 points the wheel at a different slot from the one
        // used in the previous test.
        Run("axis RightTrigger 1", "axis Horizontal -1", "axis Vertical 1", "wait 0.5");
        Assert.Equal("重斬撃", Shown("SkillName"));
        Run("press Decision", "axis Horizontal 0", "axis Vertical 0", "axis RightTrigger 0", "wait 0.5");
        Assert.Equal("自分=>[重斬撃]", Shown("ActionLog"));
        // The cut plays this skill's name rather than the text of a normal attack.
        Assert.Equal("重斬撃", Shown("CutSceneText"));
    }

    [Fact]
    public void DecisionInTheEnemysParryWindowInterruptsItAndDamagesIt()
    {
        StartBattle(2);
        RunUntil("[Sound] EnemyAction");
        // The Decision lands 0.45 s after the enemy's action sound, which is inside its parry
        // window.
        Engine.RunSeconds(0.45f);
        Program.Execute("press Decision");
        // This is checked before any frame is stepped, so the parry is judged at the moment of the
        // press.
        Assert.Contains("[Sound] ParrySuccess", lines);
        Engine.RunSeconds(1);
        Assert.Equal("[ 妨害成功 ]\n自分=>[パリィ]", Shown("ActionLog"));
        Assert.Equal("-3", Shown("EnemyStateIntensity0"));
        // 1 - (25 + 1)/200 = 0.87, compared to three decimal places.
        Assert.Equal(1 - (25 + 1) / 200f, Find<Image>("EnemyHpGauge").fillAmount, 3);
    }

    [Fact]
    public void CutSceneTextIsShownDuringItsClipAndClearedAfterIt()
    {
        StartBattle(1);
        Engine.RunSeconds(0.5f);
        Assert.Equal("殺害対象を捕捉", Shown("CutSceneText"));
        Engine.RunSeconds(1.2f);
        // The text is there at 0.5 s and gone by 1.7 s, so the clip ends in between and clears its
        // text.
        Assert.Equal("", Shown("CutSceneText"));
    }

    [Fact]
    public void CameraShakeOffsetsTheCameraByItsIntensityAndPutsItBack()
    {
        StartBattle(2);
        var camera = Find<Camera>("Main Camera").transform;
        var start = camera.position;
        var moved = false;
        for (int frame = 0; frame < 8 * 60; frame++)
        {
            var before = camera.position;
            Engine.Step();
            // Only the change made in this one frame is bounded, not the total distance from the
            // start.
            var step = camera.position - before;
            moved |= camera.position != start;
            // a frame's shake moves the camera by up to the clip's intensity (0.2 or 0.3); a cut's reset puts it back
            Assert.True(camera.position == start || Math.Abs(step.x) <= 0.3f && Math.Abs(step.y) <= 0.3f && step.z == 0);
        }
        // At least one frame had the camera away from its start, so the shake ran; the next line
        // checks it came back exactly.
        Assert.True(moved);
        Assert.Equal(start, camera.position);
    }

    [Fact]
    public void CellGaussianWeightsSumToOneAndItsBuffersFollowTheImagesAspect()
    {
        StartBattle(1);
        Engine.RunSeconds(3);
        // The material is read from the private gaussianBlurMaterial field.
        var weights = SceneKit.Get<Material>(Find<CellParameterProvider>("EffectCell"), "gaussianBlurMaterial").GetFloatArray("_Weights");
        Assert.Equal(10, weights.Length);
        // The check adds the centre weight once and each of the other 9 weights twice, as a
        // symmetric kernel does, and the total must come to 1 within four decimal places.
        Assert.Equal(1f, weights[0] + 2 * weights.Skip(1).Sum(), 4);

        // Reads the texture bound to _MainTex through the material's property dictionary, which is
        // keyed by shader property ID.
        Texture Blurred() => (Texture)SceneKit.Get<Dictionary<int, object>>(Find<Renderer>("EffectCell").sharedMaterial, "properties")[Shader.PropertyToID("_MainTex")];
        Assert.Equal((1024, 750), (Blurred().width, Blurred().height));
        Run("set EffectCell isPortrait true", "wait 0.1");
        // The width stays at 1024 while the height goes from 750 to 1500 when the cell turns
        // portrait.
        Assert.Equal((1024, 1500), (Blurred().width, Blurred().height));
    }

    [Fact]
    public void ParticleClipWithoutAColourSettingStillPlaysItsParticles()
    {
        var particle = SceneKit.Make("Particle", null, false);
        var system = particle.AddComponent<ParticleSystem>();
        // No renderers and a flat curve of 1 are given, so the clip has no colour setting to
        // apply.
        var controller = SceneKit.Add<ParticleController>(particle, "particles", new[] { system }, "rends", new ParticleSystemRenderer[0],
            "limitedCurve", new AnimationCurve(new Keyframe(0, 1)));
        var director = SceneKit.Make("Director").AddComponent<PlayableDirector>();
        var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
        var track = timeline.CreateTrack<ParticleEffectTrack>();
        director.SetGenericBinding(track, controller);
        // The clip lasts 1 s. Halfway through, the system's time should stand between 0.4 and 0.5,
        // which leaves room for frame steps.
        track.CreateClip<ParticleEffectAsset>().duration = 1;
        director.Play(timeline);
        Engine.RunSeconds(0.5f);
        Assert.InRange(system.time, 0.4f, 0.5f);
    }

    [Fact]
    public void ParaKeepsItsShapeWhenItsBlendChanges()
    {
        StartBattle(1);
        // A 0.1 s wait after each set lets Para apply the change before the next one is made.
        Run("wait 0.1", "set Para shapeType 1", "wait 0.1", "set Para blendType 1", "wait 0.1");
        var material = Find<Renderer>("Para").sharedMaterial;
        Assert.Equal("Custom/ParaMultiply", material.name);
        // Changing the blend to multiply swaps the material but keeps the linear shape keyword set
        // before it.
        Assert.True(material.IsKeywordEnabled("_TYPE_LINEAR"));
    }

    [Fact]
    public void CameraSlowKeywordIsOnDuringSkillSelectionAndOffAfter()
    {
        StartBattle(1);
        Engine.RunSeconds(1);
        // The material is read from the camera controller's private diffusion field.
        var diffusion = SceneKit.Get<Material>(Find<CameraController>("Main Camera"), "diffusion");
        Assert.False(diffusion.IsKeywordEnabled("SLOW"));
        Program.Execute("axis RightTrigger 1");
        // One frame is enough for the keyword and the 0.1 time scale to take effect.
        Engine.Step();
        Assert.True(diffusion.IsKeywordEnabled("SLOW"));
        Assert.Equal(0.1f, Time.timeScale);
        Program.Execute("axis RightTrigger 0");
        Engine.Step();
        Assert.False(diffusion.IsKeywordEnabled("SLOW"));
        // Releasing the trigger turns the keyword off and brings the time scale back to 1 within
        // one frame.
        Assert.Equal(1f, Time.timeScale);
    }
}
