// The Field scene, as its Unity scene file would hold it: FieldManager and what it starts, the player (the field
// camera follows as its child) and Inada, the stages and their props (FieldStages.json, FieldNpcDatas.json), the
// event executors, the cut-scene stage, the field UI with its menus, the fade, the flags and the audio.
using System.Collections.Generic;
using Field;
using Field.Event;
using Field.Event.Talk;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Shared by both FieldCell overloads and the cut cells, so Field assigns it before any cell is
    /// built; every field cell and its shadow use this one sprite.
    /// </summary>
    static Sprite fieldSprite;
    /// <summary>
    /// The shader given to every FieldCellController that FieldCell adds; it is assigned at the top
    /// of Field before any cell is made.
    /// </summary>
    static Shader fieldCellShader;

    /// <summary>
    /// Builds the Field scene in dependency order: shared cell assets, input, fade and flags, the
    /// databases, the player and Inada, the cut stage, the stages, the event executors, the UI, and
    /// last FieldManager, which receives the main pieces built before it. Where an object must
    /// point to one made after it, the link is set afterwards with SceneKit.Set.
    /// </summary>
    public static void Field()
    {
        // Must run before the first FieldCell call below and before FieldStages, whose props also
        // go through FieldCell and read these statics.
        fieldSprite = Sprite(64, 64);
        fieldCellShader = Shader.Find("Custom/FieldCell");
        Audio("Field");
        var input = Input();
        var fade = Fade();
        // The flag manager is only created here; no other object in this method is handed a
        // reference to it.
        SceneKit.Add<FlagManager>(SceneKit.Make("FlagManager"));
        var canvas = SceneKit.Make("Canvas").transform;

        var databases = SceneKit.Make("Databases");
        // The same item reader goes to the shop executer, the shop and item menus and
        // FieldManager, so they all read one database instance.
        var items = SceneKit.Add<MasterItemDatabaseReader>(databases, "database", SceneKit.Asset<MasterItemDatabase>("MasterItemDatabase.json"));
        // One reader holds both skill databases, the player's and the enemies'; in this scene only
        // the skill menu receives it.
        var skills = SceneKit.Add<MasterSkillDatabaseReader>(databases,
            "playerDatabase", SceneKit.Asset<MasterSkillDatabase>("MasterSkillDatabase.json"),
            "enemyDatabase", SceneKit.Asset<MasterSkillDatabase>("MasterEnemySkillDatabase.json"));
        // The collect reader serves both the talk rewards and the collect menu.
        var collects = SceneKit.Add<MasterCollectDatabaseReader>(databases, "database", SceneKit.Asset<MasterCollectDatabase>("MasterCollectDatabase.json"));

        // プレイヤー(カメラが子として付いて行く)と稲田
        var player = FieldCell("Player", null, Vector3.zero);
        // PlayerMover goes to the input manager and the HitEventDetector to the EventExecutor, so
        // movement and hit detection both sit on the player cell.
        var mover = player.AddComponent<PlayerMover>();
        player.AddComponent<Collider>();
        var detector = player.AddComponent<HitEventDetector>();
        // Inada starts beside the player, at x -0.6 and z 0.1 in world space.
        var inada = FieldCell("Inada", null, new Vector3(-0.6f, 0, 0.1f));
        var volume = SceneKit.Make("PostProcessVolume").AddComponent<PostProcessVolume>();
        // The camera is a child of the player, so it follows the player without a script; its
        // effect setting is filled from the first stage once the stages exist.
        var fieldCamera = EffectCamera("FieldCamera", player.transform);

        // カット演出の舞台とステージ
        var cut = FieldCutStage(canvas, fade, out var cuts);
        // The enemy prefab gets the same cell and shadow as a field prop, plus a collider; the
        // factory is handed its EnemyPropController, not the GameObject.
        var enemyPrefab = Engine.CreatePrefab("EnemyProp");
        FieldCell(enemyPrefab);
        enemyPrefab.AddComponent<Collider>();
        enemyPrefab.AddComponent<EnemyPropController>();
        var factory = SceneKit.Add<EnemyPropFactory>(SceneKit.Make("EnemyPropFactory"), "prefab", enemyPrefab.GetComponent<EnemyPropController>());
        // Needs the cuts dictionary from FieldCutStage, so the cut stage has to be built first;
        // all stages are parented under one Stages object.
        var stages = FieldStages(SceneKit.Make("Stages").transform, cuts);
        // The stage controller and the encount executor below share this one enemy prop factory.
        var stageController = SceneKit.Add<CurrentStageController>(SceneKit.Make("CurrentStageController"), "stages", stages, "enemyPropFactory", factory);
        // The cut executer was created before the stage controller existed, so this link is set
        // afterwards instead of when the executer was added.
        SceneKit.Set(cut, "currentStageController", stageController);
        // Reads stages[0], so FieldStages.json needs at least one stage; FieldManager below also
        // starts on stage id 0.
        SceneKit.Set(fieldCamera, "setting", stages[0].RenderEffectSetting);

        // イベント
        var events = SceneKit.Make("Events");
        // The checker's distance is 1, the same value as the default accessibleDistance of
        // NpcEventProp.
        var checker = SceneKit.Add<AccesibleEventChecker>(events, "accesibleDistance", 1f);
        var talkActions = SceneKit.Add<TalkEventActionExecuter>(events, "collectDatabaseReader", collects);
        // Created inactive; TalkEventProgressor shows it in SetUp and hides it when the talk ends.
        var talkWindow = SceneKit.Make("TalkWindow", canvas, false);
        // The talk text and speaker name are children of the talk window, so they are hidden along
        // with it.
        var talk = SceneKit.Add<TalkEventProgressor>(events, "display", StepDisplay("TalkText", talkWindow.transform, 0.05f),
            "speakerText", Text("SpeakerText", talkWindow.transform), "talkWindow", talkWindow, "actionExecuter", talkActions);
        // The move executor gets the player and Inada transforms, the fade and the stage
        // controller.
        var move = SceneKit.Add<MoveEventExecutor>(events, "fadeManager", fade, "playerTransform", player.transform,
            "inadaTransform", inada.transform, "stageController", stageController);
        var shop = SceneKit.Add<ShopEventExecuter>(events, "databaseReader", items);
        var encount = SceneKit.Add<EncountExecutor>(events, "currentStageController", stageController, "enemyPropFactory", factory);
        // The event bar sits on the canvas and is animated by an Animator added to the same
        // object.
        var bar = SceneKit.Make("EventBar", canvas);
        var barController = SceneKit.Add<EventBarController>(bar, "barAnimator", bar.AddComponent<Animator>());
        // EventExecutor is the hub: it receives every executor built above, the checker, the hit
        // detector, the bar and the stage controller, and is then handed to the UI, input and
        // field managers.
        var executor = SceneKit.Add<EventExecutor>(events, "accesableEventChecker", checker, "talkEventProgressor", talk,
            "talkEventActionExecuter", talkActions, "moveEventExecutor", move, "cutSceneEventExecuter", cut, "shopEventExecuter", shop,
            "HitEventDetector", detector, "encountExecutor", encount, "eventBarController", barController, "currentStageController", stageController);

        // UI
        var pointer = Text("Pointer", canvas, "▼").rectTransform;
        // The viewer is given the ▼ pointer, the checker and an offset of one unit on y.
        var pointerViewer = SceneKit.Add<AccesiblePointerViewer>(SceneKit.Make("AccesiblePointerViewer", canvas),
            "eventChecker", checker, "pointer", pointer, "offset", new Vector3(0, 1, 0));
        var logWindow = SceneKit.Make("LogWindow", canvas).AddComponent<RectTransform>();
        var logDisplay = StepDisplay("LogText", logWindow, 0.03f);

        var menu = SceneKit.Make("Menu", canvas).transform;
        // window frames that the menu opens and closes; the texts they show are beside them, always active
        var menuWindow = Image("MenuWindow", menu).gameObject;
        var commandWindow = Image("CommandWindow", menu).gameObject;
        var hpWindow = Image("HpWindow", menu).gameObject;
        // The HP gauge and the level and fragment texts are children of the HP window, so they
        // share its visibility; the command, info and page texts hang from the menu itself.
        var hpGauge = Filler("HpGauge", hpWindow.transform);
        // commandDisplay and pageText are shared: InitMenuDrawer uses them for its previews and
        // FieldUiManager for command info and page numbers.
        var commandDisplay = StepDisplay("CommandText", menu, 0.05f);
        var infoDisplay = StepDisplay("InfoText", menu, 0.02f);
        var pageText = Text("PageText", menu);
        // The five command labels follow the same order as MenuUtility.InitMenuOrder: item, skill,
        // application, collect, setting.
        var initMenu = SceneKit.Add<InitMenuDrawer>(SceneKit.Make("InitMenuDrawer", menu),
            "display", StepDisplay("InitCommandText", menu, 0.05f), "previewDisplay", commandDisplay, "previewPageText", pageText,
            "hpFiller", hpGauge, "levelText", Text("LevelText", hpWindow.transform), "fragmentText", Text("FragmentText", hpWindow.transform),
            "menuWindow", menuWindow, "commandWindow", commandWindow, "hpWindow", hpWindow,
            "itemCommandText", "アイテム", "skillCommandText", "スキル", "applicationCommandText", "アプリケーション",
            "collectCommandText", "コレクション", "settingCommandText", "設定");
        // The shop window hangs from the canvas, not from the menu, and ShopMenuDrawer is added to
        // the window object itself.
        var shopWindow = SceneKit.Make("Shop", canvas).transform;
        var shopDrawer = SceneKit.Add<ShopMenuDrawer>(shopWindow.gameObject, "databaseReader", items, "eventExecuter", shop,
            "mainDisplay", StepDisplay("ShopList", shopWindow, 0.05f), "fragmentDisplay", StepDisplay("ShopFragment", shopWindow, 0.05f),
            "infoDisplay", StepDisplay("ShopInfo", shopWindow, 0.02f));
        // The item, skill, application, collect and setting drawers are created inline as children
        // of the menu and handed only to FieldUiManager.
        var ui = SceneKit.Add<FieldUiManager>(SceneKit.Make("FieldUiManager", canvas),
            "accesiblePointerViewer", pointerViewer, "logWindow", logWindow, "logDisplay", logDisplay, "initMenuDrawer", initMenu,
            "itemMenuDrawer", SceneKit.Add<ItemMenuDrawer>(SceneKit.Make("ItemMenuDrawer", menu), "databaseReader", items,
                "installInfoDisplay", StepDisplay("ItemInstallText", menu, 0.05f)),
            "skillMenuDrawer", SceneKit.Add<SkillMenuDrawer>(SceneKit.Make("SkillMenuDrawer", menu), "databaseReader", skills,
                "installInfoDisplay", StepDisplay("SkillInstallText", menu, 0.05f)),
            "applicationMenuDrawer", SceneKit.Make("ApplicationMenuDrawer", menu).AddComponent<ApplicationMenuDrawer>(),
            "collectMenuDrawer", SceneKit.Add<CollectMenuDrawer>(SceneKit.Make("CollectMenuDrawer", menu), "databaseReader", collects),
            "settingMenuDrawer", SceneKit.Make("SettingMenuDrawer", menu).AddComponent<SettingMenuDrawer>(),
            "shopEventExecuter", shop, "shopMenuDrawer", shopDrawer, "eventExecutor", executor,
            "commandInfoDisplay", commandDisplay, "infoDataDisplay", infoDisplay, "pageText", pageText);
        // The input manager joins the input receiver with the player mover, the event executor and
        // the talk progressor.
        var inputManager = SceneKit.Add<FieldInputControllManager>(SceneKit.Make("FieldInputControllManager"),
            "receiver", input, "playerMover", mover, "eventExecutor", executor, "talkEventProgressor", talk);

        // Added last, once everything it references exists; initialStageId 0 matches the stages[0]
        // used for the camera above.
        SceneKit.Add<FieldManager>(SceneKit.Make("FieldManager"), "playerTransform", player.transform, "initialStageId", 0,
            "fieldUiManager", ui, "inputControllManager", inputManager, "eventExecutor", executor, "accesibleEventChecker", checker,
            "cutSceneEventExecuter", cut, "shopEventExecuter", shop, "talkEventActionExecuter", talkActions,
            "currentStageController", stageController, "itemDatabaseReader", items, "fadeManager", fade,
            "fieldCamera", fieldCamera, "postProcessVolume", volume);
    }

    /// <summary>A prop's cell (FieldCellController over FieldPropCellParameter) with its shadow cell as a child.</summary>
    static GameObject FieldCell(string name, Transform parent, Vector3 position)
    {
        // The position is set in world space after parenting; the shadow child is added
        // afterwards.
        var cell = SceneKit.Make(name, parent);
        cell.transform.position = position;
        return FieldCell(cell);
    }

    /// <summary>
    /// Builds the shadow child first, then the cell's own parameter and controller; both halves use
    /// the sprite and shader set at the start of Field.
    /// </summary>
    static GameObject FieldCell(GameObject cell)
    {
        // The shadow is a child so it moves with the cell; it takes ShadowCellParameter where the
        // cell takes FieldPropCellParameter.
        var shadow = SceneKit.Make("Shadow", cell.transform);
        SceneKit.Add<ShadowCellParameter>(shadow, "cellSprite", fieldSprite);
        SceneKit.Add<FieldCellController>(shadow, "rend", shadow.AddComponent<SpriteRenderer>(), "shader", fieldCellShader);
        SceneKit.Add<FieldPropCellParameter>(cell, "cellSprite", fieldSprite);
        SceneKit.Add<FieldCellController>(cell, "rend", cell.AddComponent<SpriteRenderer>(), "shader", fieldCellShader);
        return cell;
    }

    /// <summary>
    /// CutSceneEventExecuter with its director and the cut camera; the cut cells, gaussian and para are children of the cut
    /// camera (seen only while it is on). The placeholder cuts are timelines of a text and the cell that takes part.
    /// </summary>
    static CutSceneEventExecuter FieldCutStage(Transform canvas, FadeManager fade, out Dictionary<string, PlayableAsset> cuts)
    {
        // The cut camera has no parent; the gaussian, para and cut cells are its children.
        var cutCamera = EffectCamera("CutSceneCamera", null);
        var gaussian = SceneKit.Make("Gaussian", cutCamera.transform).AddComponent<Renderer>();
        gaussian.sharedMaterial = Material("Custom/GaussianEffect");
        var para = SceneKit.Make("Para", cutCamera.transform);
        var cellParameters = new List<CutCellParameter>();
        var cellControllers = new List<CellParameterProvider>();
        var animators = new List<Animator>();
        // Two cut cells, one per cut: animators[0] is bound in MonumentCut0 and animators[1] in
        // MonumentCut1.
        for (int i = 0; i < 2; i++)
        {
            var parameter = SceneKit.Set(Cell<CutCellParameter>("CutCell" + i, cutCamera.transform, out var animator), "cellSprite", fieldSprite);
            cellParameters.Add(parameter);
            // The provider is taken from the object that holds the parameter, so both lists keep
            // the same index for each cell.
            cellControllers.Add(parameter.GetComponent<CellParameterProvider>());
            animators.Add(animator);
        }

        // The PlayableDirector sits on the executer's own object and is bound to both cuts below.
        var executer = SceneKit.Make("CutSceneEventExecuter");
        var director = executer.AddComponent<PlayableDirector>();
        var text = Text("CutSceneText", canvas);
        // The keys must match the cutScenes names in FieldNpcDatas.json; FieldEventSetting looks
        // them up here, and a missing key throws.
        cuts = new Dictionary<string, PlayableAsset>
        {
            ["MonumentCut0"] = FieldCut("MonumentCut0", "石碑が淡く光り始めた……", text, animators[0], director),
            ["MonumentCut1"] = FieldCut("MonumentCut1", "――機械が来る前の、村の記憶が流れ込んでくる", text, animators[1], director),
        };
        // Each array holds one controller, for the gaussian and para renderers made above.
        return SceneKit.Add<CutSceneEventExecuter>(executer, "director", director, "cutSceneCamera", cutCamera,
            "gaussians", new[] { SceneKit.Add<GaussianEffectController>(gaussian.gameObject, "rend", gaussian) },
            "paras", new[] { SceneKit.Add<ParaController>(para, "rend", para.AddComponent<Renderer>(),
                "addShader", Shader.Find("Custom/ParaAdd"), "multiplyShader", Shader.Find("Custom/ParaMultiply")) },
            "cellParameters", cellParameters.ToArray(), "cellControllers", cellControllers.ToArray(), "fadeManager", fade);
    }

    static UnityEngine.Timeline.TimelineAsset FieldCut(string name, string sentence, Text text, Animator cell, PlayableDirector director)
    {
        // Builds an in-memory timeline with a text track holding one clip and an animation track
        // for a cell; the bindings are stored on the shared director, so both cuts bind the same
        // Text.
        var timeline = ScriptableObject.CreateInstance<UnityEngine.Timeline.TimelineAsset>();
        timeline.name = name;
        var track = timeline.CreateTrack<CutSceneTextTrack>("Text");
        var clip = track.CreateClip<CutSceneTextAsset>();
        SceneKit.Set((CutSceneTextAsset)clip.asset, "sentence", sentence);
        // Timeline clip durations are in seconds, so each sentence clip lasts two seconds.
        clip.duration = 2;
        director.SetGenericBinding(track, text);
        director.SetGenericBinding(timeline.CreateTrack<UnityEngine.Timeline.AnimationTrack>("Cell"), cell);
        return timeline;
    }
}
