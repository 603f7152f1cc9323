// The field's jobs through the Player's Field builder and the frame loop, as the program runs them: talking to the
// elder, the monument's cut scene, the shop, the menu's heal item and skills, saving and continuing, meeting an enemy
// and coming back victorious.
using System.Linq;
using Field;
using Field.Event;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test loads the Field scene and plays it only through typed commands and waits, then checks
/// the player read from the scene's EventExecutor and the texts shown.
/// </summary>
public class FieldSceneTests : EngineTest
{
    /// <summary>
    /// The axis is held for the given seconds and then let go, so the distance walked depends on
    /// the time.
    /// </summary>
    static void Walk(string axis, float value, float seconds) => Run($"axis {axis} {value}", $"wait {seconds}", $"axis {axis} 0");

    /// <summary>Waits for each sentence to be shown, then goes on with Decision.</summary>
    static void Talk(int sentences)
    {
        // The 2 s wait lets each stepped sentence finish before Decision moves on.
        for (int i = 0; i < sentences; i++) Run("wait 2", "press Decision");
    }

    /// <summary>
    /// Reads the private playerFieldData field, so it works only while the Field scene is loaded.
    /// </summary>
    static PlayerFieldData Player => SceneKit.Get<PlayerFieldData>(UnityEngine.Object.FindObjectOfType<EventExecutor>(), "playerFieldData");

    static void NewGame()
    {
        // EngineTest sets loading on, so it is turned off here so the Field starts a new game
        // instead of loading a save.
        LoadSettingProvider.isLoadable = false;
        Engine.LoadScene("Field");
        Engine.RunSeconds(1);
    }

    /// <summary>Walks up to the elder and talks his first talk through: Inada joins, items become usable, the first entry.</summary>
    static void MeetTheElder()
    {
        // 0.4 s to the right from the start puts the player in reach of the elder.
        Walk("Horizontal", 1, 0.4f);
        Run("press Decision", "wait 1");
        Talk(4);
        Engine.RunSeconds(1.5f);
    }

    [Fact]
    public void WalkingUpToTheElderAndTalkingItThroughGivesInadaTheMenuAndAnEntry()
    {
        NewGame();
        Walk("Horizontal", 1, 0.4f);
        Assert.Equal("▼", Shown("Pointer"));
        Run("press Back");
        // Before the elder's talk, Back opens no menu, so no level text is found.
        Assert.Null(Shown("LevelText"));

        Run("press Decision", "wait 2.5");
        Assert.True(UnityEngine.Object.FindObjectOfType<EventBarController>().IsBarAppearing);
        Assert.Equal("長老「目が覚めたか。ここは機械に囲まれた最後の村じゃ」", Shown("TalkText"));
        Talk(2);
        Assert.Equal("イナダ", Shown("SpeakerText"));
        Talk(2);
        // After the fourth sentence the talk text is gone.
        Assert.Null(Shown("TalkText"));
        Engine.RunSeconds(1.5f);

        Assert.False(UnityEngine.Object.FindObjectOfType<EventBarController>().IsBarAppearing);
        Assert.Equal("図鑑=>[古い石]、\nフラグメント=>[+12]", Shown("LogText"));
        Assert.True(FlagUtility.IsUsableItem && FlagUtility.IsEncountedInada);
        Assert.Equal(new[] { 1 }, Player.collectedDataIds);
        // Both the collected entry 1 and the 12 fragments are in the field's own player.
        Assert.Equal(12, Player.FragmentContainer.Value);
    }

    [Fact]
    public void TheMonumentsCutScenePlaysItsCutsAndLeavesOneQuickVolume()
    {
        NewGame();
        Walk("Horizontal", -1, 0.4f);
        Run("press Decision", "wait 4.7");
        // The monument's cut-scene text is on screen 4.7 s after the Decision.
        Assert.Equal("――機械が来る前の、村の記憶が流れ込んでくる", Shown("CutSceneText"));
        Run("wait 3");
        Assert.Equal("石碑の記録を読み取ったわ", Shown("TalkText"));
        // After the cuts, exactly one volume named "Quick Volume" remains.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<PostProcessVolume>(), volume => volume.name == "Quick Volume");
    }

    [Fact]
    public void TheShopSellsWhileTheFragmentsLastThenBackLeavesIt()
    {
        NewGame();
        MeetTheElder();
        Walk("Horizontal", -1, 0.4f);
        Walk("Vertical", 1, 0.4f);
        Run("press Decision", "wait 1");
        Talk(1);
        Assert.StartsWith("<b>修復剤:5</b>", Shown("ShopList"));

        Run("press Decision", "press Decision", "press Decision");
        // Three purchases are tried, but the fragments fall from 12 to only 2; the presses the
        // fragments no longer cover change nothing.
        Assert.Equal(2, Player.FragmentContainer.Value);
        Assert.Equal(5, Player.ItemContainer.Count(1));

        // a Decision while the event bar goes does not start the talk again
        Run("press Back", "wait 0.1", "press Decision", "wait 1.5");
        Assert.Null(Shown("ShopList"));
        Assert.Null(Shown("TalkText"));
        Assert.Equal("▼", Shown("Pointer"));
        // The talk can be started again once the bar has gone.
        Run("press Decision", "wait 2.5");
        Assert.Equal("商人「フラグメントと引き換えに品を渡そう」", Shown("TalkText"));
    }

    [Fact]
    public void TheMenusHealItemRaisesTheHpShown()
    {
        NewGame();
        MeetTheElder();
        Player.parameterData.CurrentHp = 100;

        // Back opens the menu, and the next two Decisions reach the heal item's use entry.
        Run("press Back", "press Decision", "press Decision", "wait 0.3");
        Assert.StartsWith("<b>使用する</b>", Shown("ItemInstallText"));
        Run("press Decision");

        Assert.Equal(160, Player.parameterData.CurrentHp);
        // A fill of 0.8 at 160 HP means the gauge is measured against 200.
        Assert.Equal(0.8f, Find<Image>("HpGauge").fillAmount, 3);
        Assert.StartsWith("<b>修復剤:2 準備済</b>", Shown("CommandText"));

        // one with none left neither heals nor changes the count
        Player.ItemContainer.PossessionItems[0].Remove(2);
        Player.parameterData.CurrentHp = 100;
        Run("press Decision", "wait 0.3", "press Decision");
        Assert.Equal(100, Player.parameterData.CurrentHp);
        Assert.StartsWith("<b>修復剤:0 準備済</b>", Shown("CommandText"));
    }

    [Fact]
    public void ASkillIsInstalledIntoTheChosenSlot()
    {
        NewGame();
        MeetTheElder();

        Run("press Back", "press Down", "press Decision", "press Decision", "press Down", "press Down", "press Decision", "wait 0.5");

        // After the menu path, the first three slots read 3, 2, 1, and the rest keep their order.
        Assert.Equal(new[] { 3, 2, 1, 4, 5, 6, 7, 8 }, Player.SkillContainer.InstalledSkillIds);
        Assert.StartsWith("<b>斬撃 準備済</b>", Shown("CommandText"));
    }

    [Fact]
    public void SettingSavesAndTheTitlesContinueRestoresEverything()
    {
        NewGame();
        MeetTheElder();
        Flags.ProgressFlag("TUTORIAL", 4); // the tutorial battle is the Battle scene's
        Walk("Horizontal", -1, 0.4f);
        Walk("Vertical", -1, 0.74f);
        Run("press Decision", "wait 1.5");
        Walk("Horizontal", -1, 0.5f);
        // Walks to a save spot and saves through the menu; the next line picks the menu entry that
        // loads the Title.
        Run("press Back", "press Down", "press Decision", "press Decision", "press Down", "press Decision", "press Back");
        Run("press Down", "press Down", "press Down", "press Decision", "press Decision", "wait 1");
        Assert.Equal("Title", Engine.CurrentScene);

        // the program started anew
        Engine.Reset();
        Scenes.Register();
        Engine.LoadScene("Title");
        // Decision_Keyboard chooses the input device on the Title, then Decision continues from
        // the save.
        Run("wait 1", "press Decision_Keyboard", "wait 0.2", "press Decision", "wait 5");

        Assert.Equal("Field", Engine.CurrentScene);
        Assert.Equal(1, UnityEngine.Object.FindObjectOfType<CurrentStageController>().currentStage.Id);
        // Position, entries, items, slots and flags all match what the walk and the menus left
        // before saving.
        Assert.Equal(-1.5f, Player.Position.x, 3);
        Assert.Equal(-0.5f, Player.Position.y, 3);
        Assert.Equal(new[] { 1 }, Player.collectedDataIds);
        Assert.Equal(12, Player.FragmentContainer.Value);
        Assert.Equal(new[] { 1, 2, 3, 4 }, Player.ItemContainer.PossessionItems.Select(item => item.Id));
        Assert.Equal(new[] { 2, 1, 3, 4, 5, 6, 7, 8 }, Player.SkillContainer.InstalledSkillIds);
        Assert.True(FlagUtility.IsUsableItem && Flags.IsFlagged(new Flag("TUTORIAL", 4)));
    }

    [Fact]
    public void TouchingAnEnemyStartsTheBattleWithItsSettings()
    {
        NewGame();
        Flags.ProgressFlag("TUTORIAL", 4);
        Run("set Village id 99999999999");
        // The id is too large to set, so the program prints an unknown command line and runs
        // nothing.
        Assert.Contains("unknown command: set Village id 99999999999", lines);
        // Walking 2.5 s to the right reaches the village enemy.
        Walk("Horizontal", 1, 2.5f);
        Engine.RunSeconds(0.2f);

        Assert.Contains("[Scene] Battle", lines);
        var settings = BattleSettingDataProvider.Data;
        Assert.Equal(1, settings.EnemyDataId);
        Assert.Equal(0, settings.StageTypeId);
        Assert.Equal("Village", settings.PostProcessProfile.name);
        // The field leaves its stage id in BeforeFieldDataProvider so it can come back to the same
        // stage after the battle.
        Assert.Equal(0, BeforeFieldDataProvider.data.StageId);
    }

    [Fact]
    public void AfterAVictoryTheFieldComesBackAndTheInterruptedEventsGoOn()
    {
        NewGame();
        MeetTheElder();
        Run("press Decision", "wait 1");
        // The elder's second talk ends by starting the tutorial battle.
        Talk(2);
        Engine.RunSeconds(0.2f);
        Assert.Contains("[Scene] Battle", lines);
        Assert.True(FlagUtility.IsTutorialBattle);

        // what BattleEndExectuor and BattleFinishController do after a victory
        var player = BeforeFieldDataProvider.data.PlayerFieldData;
        player.parameterData.CurrentHp = 150;
        player.AddExp(12);
        player.FragmentContainer.Add(5);
        player.ItemContainer.StoreItem(new ItemInfo(1, 1));
        // The time scale is set back to 1 before the Field is loaded again, as it is after a
        // battle.
        Time.timeScale = 1;
        Engine.LoadScene("Field");
        Engine.RunSeconds(3);

        // The event that the battle interrupted goes on with its next sentence.
        Assert.Equal("上出来！南の扉から工場跡へ向かいましょう", Shown("TalkText"));
        Talk(1);
        Engine.RunSeconds(1.5f);
        Assert.Equal("図鑑=>[ガンサクの歯車]、\nフラグメント=>[+6]", Shown("LogText"));
        Assert.True(Flags.IsFlagged(new Flag("TUTORIAL", 4)));
        Assert.Equal(2, Player.Level);
        Assert.Equal(150, Player.parameterData.CurrentHp);
        // 12 + 5 from the battle + 6 from the gear entry = 23 fragments.
        Assert.Equal(23, Player.FragmentContainer.Value);
        Assert.Equal(4, Player.ItemContainer.Count(1));
        Assert.Equal(1.2f, Player.Position.x, 3);
    }
}
