// The field's rules, through the game's own classes: experience and level, the shop, the NPC's
// event entities and flags, saving and loading, and a talk stepped through to its log.
using System.Collections.Generic;
using System.Linq;
using Field;
using Field.Event;
using Field.Event.Talk;
using Menu;
using UniRx;
using UnityEngine;
using Xunit;

/// <summary>
/// These tests call the game's classes directly and load no scene, except the talk test, which
/// steps frames for the text display.
/// </summary>
public class FieldRulesTests : EngineTest
{
    public FieldRulesTests()
    {
        // FlagManager is the singleton that Flags reads, and the shop and talk classes need a
        // sound player even though it has no sounds.
        SceneKit.Add<FlagManager>(SceneKit.Make("FlagManager"));
        SilentSoundEffectPlayer();
    }

    /// <summary>
    /// The last argument is the starting fragment count, as the shop tests read it back.
    /// </summary>
    static PlayerFieldData SavedPlayer(int fragment) => new PlayerFieldData(SceneKit.Make("Player").transform, 0, 200, fragment);

    static T Asset<T>(string json) where T : ScriptableObject
    {
        // JsonUtility.FromJson cannot create a ScriptableObject, so an instance is created first
        // and then filled with FromJsonOverwrite.
        var asset = ScriptableObject.CreateInstance<T>();
        JsonUtility.FromJsonOverwrite(json, asset);
        return asset;
    }

    // --- experience ---

    [Fact]
    public void ExperiencePastTheBorderRaisesLevelAndRemakesParametersKeepingHp()
    {
        var player = new PlayerFieldData(SceneKit.Make("Player").transform);
        player.parameterData.CurrentHp = 120;

        // 10 experience leaves the player at level 1, and the next single point passes the border
        // to level 2.
        player.AddExp(10);
        Assert.Equal(1, player.Level);
        player.AddExp(1);

        Assert.Equal(2, player.Level);
        Assert.Equal(42, player.parameterData.Power);
        Assert.Equal(12, player.parameterData.Defense);
        // The parameters are remade for level 2 (Power 42, Defense 12), but the current HP set
        // before stays at 120.
        Assert.Equal(120, player.parameterData.CurrentHp);
    }

    // --- shop ---

    static MenuController OpenShop(PlayerFieldData player, out ShopEventExecuter shop)
    {
        // The only item is id 7, costing 30 fragments. Its fields sit under baseData in the JSON.
        var items = SceneKit.Set(ScriptableObject.CreateInstance<MasterItemDatabase>(), "datas",
            new List<MasterItemData> { JsonUtility.FromJson<MasterItemData>("{\"baseData\":{\"id\":7,\"name\":\"Tonic\",\"fragmentCost\":30}}") });
        var reader = SceneKit.Add<MasterItemDatabaseReader>(SceneKit.Make("Items"), "database", items);
        shop = SceneKit.Add<ShopEventExecuter>(SceneKit.Make("Shop"), "databaseReader", reader);
        var controller = new MenuController();
        // Initialize must come before Execute, which opens the shop on the listed item ids.
        shop.Initialize(new MenuGenerator(controller), player);
        shop.Execute(new ShopEventData(new[] { 7 }));
        // The returned controller gets the menu's Decision, which buys the first listed item.
        return controller;
    }

    [Fact]
    public void ShopSellsWhenFragmentsCoverTheCost()
    {
        var player = SavedPlayer(fragment: 50);
        var controller = OpenShop(player, out var shop);
        int shown = -1;
        // Records the last fragment value the shop pushed, to check that the display was told as
        // well as the player.
        shop.OnUpdateFragment.Subscribe(value => shown = value);

        controller.DicisionButtonDown();

        // 50 - 30 = 20 fragments are left, and one item 7 is stored.
        Assert.Equal(20, player.FragmentContainer.Value);
        Assert.Equal(20, shown);
        Assert.Equal(1, player.ItemContainer.Count(7));
    }

    [Fact]
    public void ShopRefusesWhenFragmentsFallShort()
    {
        var player = SavedPlayer(fragment: 29);
        var controller = OpenShop(player, out _);

        controller.DicisionButtonDown();

        // 29 is below the cost of 30, so neither the fragments nor the items change.
        Assert.Equal(29, player.FragmentContainer.Value);
        Assert.Equal(0, player.ItemContainer.Count(7));
    }

    // --- events and flags ---

    static EventEntity Entity(string conditionJson, out AbstractNpcEventSetting setting)
    {
        setting = ScriptableObject.CreateInstance<FlagChangeEventSetting>();
        // The setting is handed back so the test can compare its EventData by reference.
        return SceneKit.Set(JsonUtility.FromJson<EventEntity>(conditionJson), "eventSettings", new[] { setting });
    }

    [Fact]
    public void NpcRunsTheFirstEntityWhoseFlagsHold()
    {
        var gated = Entity("{\"condition\":{\"flags\":[{\"key\":\"Met\",\"value\":1}]}}", out var gatedSetting);
        var always = Entity("{\"condition\":{\"flags\":[]}}", out var alwaysSetting);
        // The order matters: the gated entity comes first in the array.
        var npc = SceneKit.Set(ScriptableObject.CreateInstance<NpcData>(), "eventEntities", new[] { gated, always });

        // Before "Met" is set, only the entity with no flags holds.
        Assert.Same(alwaysSetting.EventData, npc.CurrentEventDatas.Single());
        Flags.ProgressFlag("Met", 1);
        // Once "Met" is 1, both entities hold, and the first one in the array is the one chosen.
        Assert.Same(gatedSetting.EventData, npc.CurrentEventDatas.Single());
    }

    [Fact]
    public void UnsetFlagReadsAsZeroUntilProgressed()
    {
        Assert.True(Flags.IsFlagged(new Flag("Door", 0)));

        Flags.ProgressFlag("Door", 2);

        Assert.True(Flags.IsFlagged(new Flag("Door", 2)));
        // After progressing to 2, value 0 no longer matches, so the check compares for equality
        // and is not an "at least" test.
        Assert.False(Flags.IsFlagged(new Flag("Door", 0)));
    }

    [Fact]
    public void InitForgetsEveryFlag()
    {
        Flags.ProgressFlag("Door", 2);

        Flags.Init();

        // After Init, "Door" reads as unset again, which is 0.
        Assert.True(Flags.IsFlagged(new Flag("Door", 0)));
    }

    // --- save and load ---

    [Fact]
    public void SaveThenLoadRestoresPlayerStageAndFlags()
    {
        var stage = SceneKit.Add<FieldStage>(SceneKit.Make("Stage2"), "id", 2, "enemySpawners", new EnemySpawner[0], "symbolControllers", new SymbolController[0]);
        var factory = SceneKit.Add<EnemyPropFactory>(SceneKit.Make("EnemyPropFactory"));
        var stageController = SceneKit.Add<CurrentStageController>(SceneKit.Make("Stages"), "stages", new[] { stage }, "enemyPropFactory", factory);
        // The stage is switched to 2 so the save has a stage id other than the default to record.
        stageController.TransStage(2);

        var playerObject = SceneKit.Make("Player");
        playerObject.transform.position = new Vector3(1, 2, 0);
        var player = new PlayerFieldData(playerObject.transform);
        Flags.ProgressFlag("EncountedInada", 1);
        player.FragmentContainer.Add(40);
        // 26 experience is what the assert on loaded.Level later expects as level 3.
        player.AddExp(26);
        player.parameterData.CurrentHp = 150;
        player.ItemContainer.StoreItem(new ItemInfo(9, 2));
        player.ItemContainer.Install(4, 1);
        player.SkillContainer.Get(12);
        player.SkillContainer.Install(8, 3);
        player.collectedDataIds.Add(5);

        new SaveData.SaveExecutor(player, stageController).Save();
        // Clearing the flags before loading shows that EncountedInada comes back from the save
        // file and is not simply left in memory.
        Flags.Init();
        PlayerFieldData loaded = null;
        int stageId = 0;
        var loadedObject = SceneKit.Make("LoadedPlayer");
        // The save was written to the temporary EVRETO_DATA_PATH folder set by EngineTest. Load
        // fills the player and the stage id through the ref parameters.
        SaveData.LoadExecutor.Load(loadedObject.transform, ref loaded, ref stageId);

        Assert.Equal(new Vector3(1, 2, 0), loaded.Position);
        Assert.Equal(2, stageId);
        Assert.Equal(26, loaded.TotalExp);
        Assert.Equal(3, loaded.Level);
        Assert.Equal(150, loaded.parameterData.CurrentHp);
        Assert.Equal(40, loaded.FragmentContainer.Value);
        // Held items are compared as ordered (Id, Count) pairs.
        Assert.Equal(player.ItemContainer.PossessionItems.Select(item => (item.Id, item.Count)), loaded.ItemContainer.PossessionItems.Select(item => (item.Id, item.Count)));
        Assert.Equal(new[] { 1, 9, 3, 4 }, loaded.ItemContainer.InstalledItems.Select(item => item.Id));
        Assert.Equal(player.SkillContainer.PossessionSkillIds, loaded.SkillContainer.PossessionSkillIds);
        Assert.Equal(player.SkillContainer.InstalledSkillIds, loaded.SkillContainer.InstalledSkillIds);
        Assert.Equal(new[] { 5 }, loaded.collectedDataIds);
        Assert.True(FlagUtility.IsEncountedInada);
    }

    // --- talk ---

    [Fact]
    public void TalkStepsThroughItsSentencesThenGivesItsEntryAndLogsIt()
    {
        Flags.ProgressFlag("EncountedInada", 1);
        var player = SavedPlayer(fragment: 0);
        var collect = Asset<MasterCollectDatabase>("{\"datas\":[{\"id\":4,\"name\":\"Stone\",\"gettableFragment\":10}]}");
        var reader = SceneKit.Add<MasterCollectDatabaseReader>(SceneKit.Make("Collect"), "database", collect);
        var actions = SceneKit.Add<TalkEventActionExecuter>(SceneKit.Make("TalkActions"), "collectDatabaseReader", reader);
        actions.Initialize(player);
        // Scenes.Text makes the Text objects the display and the progressor write into.
        var text = Scenes.Text("TalkText");
        var speaker = Scenes.Text("Speaker");
        var window = SceneKit.Make("TalkWindow");
        var display = SceneKit.Add<TextStepDisplay>(SceneKit.Make("TalkDisplay"), "displayText", text);
        var progressor = SceneKit.Add<TalkEventProgressor>(SceneKit.Make("Talk"), "display", display, "speakerText", speaker, "talkWindow", window, "actionExecuter", actions);
        // Category 1 is shown as the player speaking and category 3 as Inada. collectDataIds [4]
        // gives the Stone entry and its 10 fragments at the end.
        var talk = Asset<TalkEventSetting>("{\"sentences\":[{\"category\":1,\"text\":\"Hello\"},{\"category\":3,\"text\":\"Welcome\"}],\"collectDataIds\":[4]}");
        bool ended = false;
        progressor.OnTalkEnd.Subscribe(_ => ended = true);
        var input = new TalkProgressController(progressor);

        progressor.SetUp((TalkEventData)talk.EventData);
        // One frame lets the progressor start before input is given.
        Engine.Step();
        input.DicisionButtonDown();
        Assert.Equal("Hello", text.text);
        Assert.Equal(TextPreset.PlayerNameText, speaker.text);

        input.DicisionButtonDown();
        // The second sentence is stepped in over frames, so one second passes before its full text
        // is checked.
        Engine.RunSeconds(1);
        Assert.Equal("Welcome", text.text);
        Assert.Equal(TextPreset.InadaName, speaker.text);
        Assert.False(ended);

        input.DicisionButtonDown();
        // A Decision on the last sentence ends the talk, hides the window and runs the actions:
        // entry 4 is added, 0 + 10 fragments are given, and both are logged.
        Assert.True(ended);
        Assert.False(window.activeSelf);
        Assert.Equal(new[] { 4 }, player.collectedDataIds);
        Assert.Equal(10, player.FragmentContainer.Value);
        Assert.Equal("図鑑=$[Stone]、\nフラグメント=$[+10]、\n", actions.Log);
    }
}
