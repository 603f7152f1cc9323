// The Battle scene, as its Unity scene file would hold it. A battle starts as EncountExecutor starts it:
// Field.BattleSettingDataProvider.Data and Field.BeforeFieldDataProvider.data are set, then "Battle" is loaded.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The enemy of the battle tutorial (its cuts hold the tutorial's pause markers).</summary>
    public const int TutorialEnemyId = 1;

    public static void Battle()
    {
        // The BGMPlayer gets a looping 60-second clip for each of the two keys, and only these two
        // keys.
        Audio("Battle", "BattleEnd");
        var input = Input();
        // Passing false sets isBlackOutInitial to false, unlike the default of true that Fade
        // takes elsewhere.
        var fade = Fade(false);
        var canvas = SceneKit.Make("Canvas").transform;

        // カット
        var cameraController = SceneKit.Set(EffectCamera("Main Camera", null), "setting", SceneKit.Asset<RenderEffectSetting>("RenderEffectSetting.json"));
        // The volume goes only to BattleInitializer, as postProcessVolume.
        var volume = SceneKit.Make("PostProcessVolume").AddComponent<PostProcessVolume>();

        // This one object carries the PlayableDirector, the AudioSource that Sound clips bind, the
        // pause receiver and the BattleCutProgressor.
        var director = SceneKit.Make("CutDirector");
        var on = new BattleCutTargets
        {
            Director = director.AddComponent<PlayableDirector>(),
            Text = Text("CutSceneText", canvas),
            Source = director.AddComponent<AudioSource>(),
            Camera = cameraController,
            Execute = SceneKit.Make("ActionExecuteTrack"),
            Parry = SceneKit.Make("ParryJudgeTrack"),
            PropColor = SceneKit.Asset<PropColorSetting>("PropColorSetting.json"),
            EffectColor = SceneKit.Asset<EffectColorSetting>("EffectColorSetting.json"),
        };
        // The same receiver goes to the progressor ("pauceReceiver"), the tutorial
        // ("cutPauseTrack") and the initializer ("pauseReceiver").
        var pauseReceiver = director.AddComponent<BattleCutPauseReceiver>();
        // Hit and ParryWindow use on.Execute and on.Parry as the sourceGameObject of their
        // ControlTrack clips. These components are on those same objects.
        var actionExecuteTrack = on.Execute.AddComponent<ActionExecuteTrack>();
        var parryJudgeTrack = on.Parry.AddComponent<ParryJudgeTrack>();

        var cells = SceneKit.Make("Cells").transform;
        // Cell returns the parameter component and hands back the cell's Animator through out.
        // These Animators are the bindings of every cut's animation tracks.
        on.PlayerCell = Cell<CutCellParameter>("PlayerCell", cells, out on.Player);
        on.EnemyCell = Cell<CutCellParameter>("EnemyCell", cells, out on.Enemy);
        on.EffectCell = Cell<EffectCellParameter>("EffectCell", cells, out on.Effect);
        // The effect cell gets a blank 512×375 sprite and emission map, and its blur fields are
        // set by name.
        SceneKit.Set(on.EffectCell, "cellSprite", Sprite(512, 375), "emissionMap", new Texture2D(512, 375),
            "gaussianBlurIntensity", 100f, "gaussianBlurOffset", 2f);
        var particle = SceneKit.Make("Particle", cells, false);
        var particleRenderer = particle.AddComponent<ParticleSystemRenderer>();
        particleRenderer.sharedMaterial = Material("Custom/Particle");
        // The ParticleController is what Particle clips (the EnemyDamage cut) bind. Its
        // limitedCurve runs from 1 at time 0 to 3 at time 1.
        on.Particle = SceneKit.Add<ParticleController>(particle, "particles", new[] { particle.AddComponent<ParticleSystem>() },
            "rends", new[] { particleRenderer }, "limitedCurve", new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 3)));
        var gaussian = SceneKit.Make("GaussianEffect", cells);
        var gaussianRenderer = gaussian.AddComponent<Renderer>();
        gaussianRenderer.sharedMaterial = Material("Custom/GaussianEffect");
        var para = SceneKit.Make("Para", cells);
        var backGround = SceneKit.Make("BackGround").AddComponent<SpriteRenderer>();
        var backGrounds = SceneKit.Asset<BackGroundDatabase>("BackGroundDatabase.json");
        // The database's "datas" array is walked without its element type, and each entry gets a
        // blank 1920×1080 sprite. The renderer and the database both go to the cut progressor.
        foreach (var data in SceneKit.Get<Array>(backGrounds, "datas"))
            SceneKit.Set(data, "backGround", Sprite(1920, 1080));

        // データベース（スキルとアイテムのカットも）
        var databases = SceneKit.Make("Databases");
        var playerSkills = SceneKit.Asset<MasterSkillDatabase>("MasterSkillDatabase.json");
        var enemySkills = SceneKit.Asset<MasterSkillDatabase>("MasterEnemySkillDatabase.json");
        // This writes a cut into each skill's "sceneData". Player skills get a plain hit at 0.5.
        // Enemy skills get a parry window from 0.3 to 0.6 before a hit at 0.7, and count as a
        // default reaction only if they have an Attack effect.
        BattleCut.SkillCuts(on, playerSkills, false);
        BattleCut.SkillCuts(on, enemySkills, true);
        var skillReader = SceneKit.Add<MasterSkillDatabaseReader>(databases, "playerDatabase", playerSkills, "enemyDatabase", enemySkills);
        var items = SceneKit.Asset<MasterItemDatabase>("MasterItemDatabase.json");
        // Each item gets a 0.8-second cut with its name and a hit at 0.4.
        BattleCut.ItemCuts(on, items);
        var itemReader = SceneKit.Add<MasterItemDatabaseReader>(databases, "database", items);
        var enemies = SceneKit.Asset<MasterEnemyDatabase>("MasterEnemyDatabase.json");
        // Only two settings are made, and all enemies share them. For example, the enemy with Id 1
        // (TutorialEnemyId) gets tutorialCuts with the TUTORIAL0..6 markers, while one with Id 2
        // gets enemyCuts.
        EnemyBattleSceneSetting enemyCuts = BattleCut.EnemyCuts(on, false), tutorialCuts = BattleCut.EnemyCuts(on, true);
        foreach (var enemy in enemies.MasterEnemyDatas)
            SceneKit.Set(enemy, "cutSceneSetting", enemy.Id == TutorialEnemyId ? tutorialCuts : enemyCuts);
        var enemyReader = SceneKit.Add<MasterEnemyDatabaseReader>(databases, "database", enemies);

        // The cast to Component gives the mixed cell array one element type, so GetComponent can
        // fetch each cell's CellParameterProvider. cutCellParameters holds only the player and
        // enemy cells, not the effect cell.
        var cutProgressor = SceneKit.Add<BattleCutProgressor>(director, "director", on.Director, "battleStartScene", new[] { BattleCut.BattleStart(on).Asset },
            "parryJudgeTrack", parryJudgeTrack, "pauceReceiver", pauseReceiver,
            "cutSceneCells", new[] { on.PlayerCell, on.EnemyCell, (Component)on.EffectCell }.Select(c => c.GetComponent<CellParameterProvider>()).ToArray(),
            "cutCellParameters", new[] { on.PlayerCell, on.EnemyCell },
            "gaussians", new[] { SceneKit.Add<GaussianEffectController>(gaussian, "rend", gaussianRenderer) },
            "paras", new[] { SceneKit.Add<ParaController>(para, "rend", para.AddComponent<Renderer>(),
                "addShader", Shader.Find("Custom/ParaAdd"), "multiplyShader", Shader.Find("Custom/ParaMultiply")) },
            "cameraController", cameraController, "masterSkillDatabaseReader", skillReader, "masterItemDatabaseReader", itemReader,
            "backGroundRend", backGround, "backGroundDatabase", backGrounds);

        // UI
        var ui = BattleParts.Ui(canvas, fade, out var parryReticle);
        // The tutorial shares the progressor, the pause receiver, the input and the same reticle
        // Image that the UI manager gets.
        var tutorial = SceneKit.Add<BattleTutorialProgressor>(SceneKit.Make("BattleTutorialProgressor"), "cutProgressor", cutProgressor,
            "cutPauseTrack", pauseReceiver, "inputReceiver", input, "parryReticle", parryReticle,
            "tutorialDisplays", Enumerable.Range(0, 7).Select(i =>
            {
                // Seven displays, TutorialText0 to TutorialText6, step through their text at an
                // interval of 0.05.
                var display = StepDisplay("TutorialText" + i, canvas, 0.05f);
                // Each display's object is inactive, so none of them shows when the scene starts.
                display.gameObject.SetActive(false);
                return display;
            }).ToArray(),
            "inputTextProvider", InputTexts());

        var battle = SceneKit.Make("Battle");
        // Enumerable.Range(1, 8) gives skill ids 1 through 8. enemyDataId defaults to the
        // tutorial's enemy.
        SceneKit.Add<BattleInitializer>(battle, "battleUpdater", battle.AddComponent<BattleUpdater>(),
            "inputManager", SceneKit.Add<BattleInputManager>(battle, "inputReceiver", input),
            // フィールドを通らずに始めた時のプレイヤー
            "temporaryPlayerParameterData", SceneKit.Set(new TemporaryPlayerBattleParameterData(), "maxHp", 200, "currentHp", 200,
                "power", 40, "defence", 10, "speed", 40, "accuracy", 0, "skillIds", Enumerable.Range(1, 8).ToArray()),
            "enemyDataId", TutorialEnemyId, "cutCellColorSetting", SceneKit.Asset<FieldColorSetting>("FieldColorSetting.json"),
            "masterEnemyDatabaseReader", enemyReader, "masterSkillDataBaseReader", skillReader, "battleUiManager", ui,
            "fadeManager", fade, "cutProgressor", cutProgressor, "renderEffect", cameraController, "postProcessVolume", volume,
            "tutorialProgressor", tutorial, "pauseReceiver", pauseReceiver, "actionExecuteTrack", actionExecuteTrack,
            "masterItemDatabaseReader", itemReader);
    }

    /// <summary>The Battle scene's UI and its gauges.</summary>
    static class BattleParts
    {
        /// <summary>
        /// The reticle is handed back through out, so the caller can give the tutorial the very
        /// Image that this manager holds.
        /// </summary>
        public static BattleUiManager Ui(Transform canvas, FadeManager fade, out Image reticle)
        {
            var ui = SceneKit.Make("BattleUI", canvas);
            var playerLabel = Text("PlayerLabel", ui.transform, TextPreset.PlayerTemporaryName);
            var playerHp = Filler("PlayerHpGauge", ui.transform);
            var enemyInfo = Text("EnemyInfoText", ui.transform);
            var enemyHp = Filler("EnemyHpGauge", ui.transform);

            var resource = SceneKit.Make("ActionResourceGauge", ui.transform);
            // The resource gauge is five images, Resource0 to Resource4, plus a count text.
            var resourceGauge = SceneKit.Add<PlayerActionResourceGaugeDrawer>(resource,
                "gauges", Enumerable.Range(0, 5).Select(i => Image("Resource" + i, resource.transform)).ToArray(),
                "countText", Text("ActionResourceCount", resource.transform));

            var log = SceneKit.Make("ActionLogWindow", ui.transform, false);
            reticle = Image("ParryReticle", ui.transform);
            // The reticle starts hidden.
            reticle.enabled = false;

            var axisWindow = SceneKit.Make("AxisSelectWindow", ui.transform);
            var dataWindow = SceneKit.Make("AxisDataWindow", axisWindow.transform);
            var pointer = SceneKit.Make("AxisPointer", axisWindow.transform).AddComponent<RectTransform>();
            var icons = Enumerable.Range(0, 8).Select(i =>
            {
                var icon = SceneKit.Make("AxisIcon" + i, axisWindow.transform);
                // The eight icons sit 100 units from the window's centre, 45° apart and clockwise.
                // For i = 0, rad is 3π, giving (−100, 0) on the left; for i = 1, rad is 11π/4,
                // giving (−70.7, 70.7); for i = 2, rad is 5π/2, giving (0, 100) at the top.
                var rad = (8 - i) * Mathf.PI / 4 + Mathf.PI;
                icon.AddComponent<RectTransform>().anchoredPosition = new Vector2(Mathf.Cos(rad), Mathf.Sin(rad)) * 100;
                var gauge = Image("Gauge", icon.transform);
                // Each icon's gauge Image also carries the UiImageFiller that sets its fill.
                return SceneKit.Add<AxisIconEntity>(icon, "frameImage", Image("Frame", icon.transform), "gaugeImage", gauge,
                    "filler", SceneKit.Add<UiImageFiller>(gauge.gameObject, "image", gauge), "animator", icon.AddComponent<Animator>());
            }).ToArray();

            var states = SceneKit.Make("StateIcons", ui.transform);
            // This is called once for "Player" and once for "Enemy", giving three icons each,
            // named like PlayerState0.
            StateIconEntity[] StateIcons(string side) => Enumerable.Range(0, 3).Select(i =>
            {
                var icon = SceneKit.Make(side + "State" + i, states.transform);
                var gauge = Image("Gauge", icon.transform);
                return SceneKit.Add<StateIconEntity>(icon, "gaugeImage", gauge, "frameImage", Image("Frame", icon.transform),
                    "intensityText", Text(side + "StateIntensity" + i, icon.transform), "filler", SceneKit.Add<UiImageFiller>(gauge.gameObject, "image", gauge));
            }).ToArray();
            // Each call makes its own view with blank sprites, one each for power, defence and
            // speed.
            StateIconView View() => SceneKit.Set(new StateIconView(), "frame", Sprite(), "gauge", Sprite());

            // The player's colour changers target the label's Text and the HP gauge's Image, which
            // Filler put on the same object. The pointer's iconRect is icon 0's rect.
            return SceneKit.Add<BattleUiManager>(ui, "canvasAnimator", ui.AddComponent<Animator>(),
                "playerHpGaugeFiller", playerHp, "enemyInfoText", enemyInfo, "enemyHpGaugeFiller", enemyHp,
                "playerActionResourceGaugeDrawer", resourceGauge, "playerActionTimerGaugeFiller", Filler("ActionTimerGauge", ui.transform),
                "actionLogDisplay", StepDisplay("ActionLog", log.transform, 0.02f), "actionLogWindow", log,
                "parryReticle", reticle, "parryReticleAnimator", reticle.gameObject.AddComponent<Animator>(), "fadeManager", fade,
                "AxisSelectWindow", axisWindow,
                "axisDataWindow", SceneKit.Add<AxisDataWindowEntity>(dataWindow, "nameText", Text("SkillName", dataWindow.transform),
                    "parameterText", Text("SkillParameter", dataWindow.transform), "descriptionText", Text("SkillDescription", dataWindow.transform)),
                "axisPointer", SceneKit.Add<AxisPointerViewer>(pointer.gameObject, "pointerRect", pointer, "iconRect", icons[0].GetComponent<RectTransform>()),
                "axisIcons", icons,
                "playerParameterUis", new AbstractUiColorChanger[] { SceneKit.Add<TextColorChanger>(playerLabel.gameObject, "target", playerLabel),
                    SceneKit.Add<ImageColorChanger>(playerHp.gameObject, "target", playerHp.GetComponent<Image>()) },
                "enemyParameterUis", new AbstractUiColorChanger[] { SceneKit.Add<TextColorChanger>(enemyInfo.gameObject, "target", enemyInfo),
                    SceneKit.Add<ImageColorChanger>(enemyHp.gameObject, "target", enemyHp.GetComponent<Image>()) },
                "stateIconDrawer", SceneKit.Add<StateIconDrawer>(states, "powerIconImage", View(), "defenceIconImage", View(), "speedIconImage", View(),
                    "playerIconEntities", StateIcons("Player"), "enemyIconEntities", StateIcons("Enemy")));
        }
    }
}
