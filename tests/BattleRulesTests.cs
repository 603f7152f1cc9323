/*
 * Unit tests that call the battle's own classes directly, with no scene. Each test builds a player
 * and an enemy from one fixed stat record, makes each the other's target, then drives damage,
 * heal, the action queue, parry, resources, the enemy AI and selection, and checks the values that
 * result. Fighters must run before anything reads player or enemy. Watch turns an executer's
 * current-action stream into a reader of its latest value, so queue and parry tests can check
 * which action is current after each call. Time-driven rules are advanced by stepping the engine
 * or calling Update a counted number of times.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Battle.AI;
using Menu;
using UniRx;
using Xunit;

// The rules the battle rests on, played through the game's own classes.
public class BattleRulesTests : EngineTest
{
    /// <summary>
    /// Shared stats for both sides: with Power 20 and Defense 5 a plain hit costs 15 HP, and the
    /// damage tests below work from these figures.
    /// </summary>
    class Data : ICharacterParameterData
    {
        public CharacterType Type { get; set; }
        public int MaxHp { get; set; } = 100;
        public int CurrentHp { get; set; } = 100;
        public int Power { get; set; } = 20;
        public int Defense { get; set; } = 5;
        public int Speed { get; set; } = 12000; // one ActionTimer.Update fills the timer
        public int Accuracy { get; set; }
        public IEnumerable<int> SkillIds { get; set; } = new int[0];
    }

    /// <summary>
    /// Set by Fighters; xUnit makes a new instance of this class for each test, so nothing carries
    /// over from one test to the next.
    /// </summary>
    CharacterEntity player, enemy;

    /// <summary>
    /// Only the type and the player's starting HP differ between the two records, and null skill
    /// lists become empty ones. Each fighter targets the other, so the tests read a hit on the
    /// opposite side.
    /// </summary>
    void Fighters(int playerHp = 100, List<SkillEntity> playerSkills = null, List<SkillEntity> enemySkills = null)
    {
        player = new CharacterEntity(new Data { Type = CharacterType.Player, CurrentHp = playerHp }, playerSkills ?? new List<SkillEntity>());
        enemy = new CharacterEntity(new Data { Type = CharacterType.Enemy }, enemySkills ?? new List<SkillEntity>());
        player.TargetSet(enemy);
        enemy.TargetSet(player);
    }

    /// <summary>
    /// The reader returns null until the first push, and it also shows a later null push, which is
    /// how an emptied queue is detected.
    /// </summary>
    static Func<ActionData> Watch(ActionExecuter executer)
    {
        ActionData current = null;
        executer.OnChangeCurrentAction.Subscribe(data => current = data);
        return () => current;
    }

    /// <summary>
    /// One ActionTimer.Update per point, because Data.Speed fills the timer in a single step.
    /// </summary>
    static void GiveResource(CharacterEntity character, int count)
    {
        for (int i = 0; i < count; i++) character.ActionTimer.Update();
    }

    /// <summary>
    /// The single effect is AddDamage(1), so skills built here differ only in recast and cost.
    /// </summary>
    static SkillEntity Skill(int id, float recast, int cost) =>
        new SkillEntity(new SkillData(id, "Skill" + id, recast, cost, "", new ISkillEffect[] { new AddDamage(1) }));

    // --- damage and heal ---

    [Fact]
    public void Damage_IsPowerTimesRateLessDefence()
    {
        Fighters();
        new NormalAttack().Action(player);
        // Rate 1 × Power 20 = 20, minus Defense 5, is 15, so the enemy goes from 100 to 85.
        Assert.Equal(100 - (20 - 5), enemy.Parameter.Hp.Value);
    }

    [Fact]
    public void Damage_IsNeverBelowOne()
    {
        Fighters();
        // 0.1 × 20 = 2 is below Defense 5, so the raw figure is negative; the test expects a floor
        // of one point, leaving 99.
        new AddDamage(0.1f).Effect(player);
        Assert.Equal(99, enemy.Parameter.Hp.Value);
    }

    [Fact]
    public void Damage_BuffsAndDebuffsChangeParametersTenPercentAPoint()
    {
        Fighters();
        // The last argument is the intensity: +5 points of Power makes 20 × 1.5 = 30, and −2
        // points of Defence makes 5 × 0.8 = 4, so the hit is 30 − 4 = 26.
        StateEffectGenerator.Generate(player, ParameterType.Power, 5, 5);
        StateEffectGenerator.Generate(enemy, ParameterType.Defence, 5, -2);
        new NormalAttack().Action(player);
        Assert.Equal(100 - (30 - 4), enemy.Parameter.Hp.Value);
    }

    [Fact]
    public void Heal_IsCappedAtMaxHp()
    {
        Fighters(playerHp: 90);
        // Whatever amount Heal(0.5f) yields, HP must end no higher than MaxHp 100.
        new Heal(0.5f).Effect(player);
        Assert.Equal(100, player.Parameter.Hp.Value);
    }

    [Fact]
    public void HpGauge_HitAgainWhileItMovesEndsAtTheHpLeft()
    {
        var hp = new HpEntity(100, 100);
        var gauge = new HpUiParameter(hp);
        hp.Damage(20);
        UnityEngine.Engine.Step();
        gauge.Update();
        // The second hit arrives after one frame of the gauge moving. After 60 more frames it must
        // settle at the HP left, 60 / 100 = 0.6, to three decimal places.
        hp.Damage(20);
        for (int i = 0; i < 60; i++) { UnityEngine.Engine.Step(); gauge.Update(); }
        Assert.Equal(0.6f, gauge.FillAmountProperty.Value, 3);
    }

    [Fact]
    public void Death_IsRaisedWhenHitAtZeroHp()
    {
        // The enemy starts at 5 HP, so one 15-point hit takes it to 0 and no lower.
        var characters = new CharacterSender(new Data { Type = CharacterType.Player }, new Data { Type = CharacterType.Enemy, CurrentHp = 5 }, null);
        var stateManager = new BattleStateManager(characters);

        new NormalAttack().Action(characters.Player);
        Assert.Equal(0, characters.Enemy.Parameter.Hp.Value);
        // Reaching 0 HP alone leaves the state unchanged; the next hit on a fighter already at 0
        // raises TargetDeath.
        Assert.Equal(BattleState.WaitStart, stateManager.StateProperty.Value);

        new NormalAttack().Action(characters.Player);
        Assert.Equal(BattleState.TargetDeath, stateManager.StateProperty.Value);
        Assert.IsType<NullAction>(characters.Enemy.DefaultAttack);
    }

    [Fact]
    public void ParameterChange_EffectEndsAfterItsIntervalAndIsRemoved()
    {
        Fighters();
        // The updater follows the enemy's add-effect stream, so it must exist before the effect is
        // applied.
        var updater = new StateEffectTimerUpdater(new[] { enemy.StateEffectManager.OnAddEffect });
        IStateEffect removed = null;
        enemy.StateEffectManager.OnRemoveEffect.Subscribe(effect => removed = effect);

        // The effect goes to the player's target, the enemy, with intensity −2.
        new ParameterChange(ParameterType.Defence, 1, -2, true).Effect(player);
        for (int i = 0; i < 30; i++) updater.Update();
        Assert.Single(enemy.StateEffectManager.SearchParameterChangeEffects(ParameterType.Defence));

        // Still present after 30 updates and gone after 70, so the interval ends between those
        // counts.
        for (int i = 0; i < 40; i++) updater.Update();
        Assert.Empty(enemy.StateEffectManager.SearchParameterChangeEffects(ParameterType.Defence));
        Assert.Equal(-2, ((ParameterChangeEffect)removed).Intensity);
    }

    // --- action queue ---

    [Fact]
    public void Queue_RunsActionsInTheOrderAdded()
    {
        SilentSoundEffectPlayer();
        Fighters();
        var executer = new ActionExecuter();
        var current = Watch(executer);

        // An action added to an empty queue becomes current at once; the second one waits its
        // turn.
        executer.AddAction(player.DefaultAttack, player);
        executer.AddAction(enemy.DefaultAttack, enemy);
        Assert.Same(player, current().Actor);

        executer.SetNextAction();
        Assert.Same(enemy, current().Actor);
        executer.SetNextAction();
        Assert.Null(current());
    }

    [Fact]
    public void Queue_InsertedActionRunsFirstThenTheDisplacedOneResumes()
    {
        SilentSoundEffectPlayer();
        Fighters();
        var executer = new ActionExecuter();
        var current = Watch(executer);
        executer.AddAction(enemy.DefaultAttack, enemy);
        executer.AddAction(player.DefaultAttack, player);
        var displaced = current();

        // ParryFail goes ahead of the enemy attack, which is flagged isGotInsert and comes back on
        // the next SetNextAction.
        executer.InsertAction(new ParryFailAction(), player);
        Assert.Equal(ActionType.ParryFail, current().Action.Type);
        Assert.True(displaced.isGotInsert);

        executer.SetNextAction();
        Assert.Same(displaced, current());
    }

    [Fact]
    public void Queue_InterruptReplacesTheCurrentActionForGood()
    {
        SilentSoundEffectPlayer();
        Fighters();
        var executer = new ActionExecuter();
        var current = Watch(executer);
        ActionData interrupting = null;
        executer.OnActionInterrupt.Subscribe(data => interrupting = data);
        executer.AddAction(enemy.DefaultAttack, enemy);

        // The interrupt makes the parry current and reports the same data on OnActionInterrupt.
        executer.InterruptAction(new ParryAction(), player);
        Assert.Same(interrupting, current());

        // The parry's hit leaves the enemy at 99. Its replaced attack never returns: after
        // SetNextAction nothing is current.
        executer.Execute();
        Assert.Equal(99, enemy.Parameter.Hp.Value);
        executer.SetNextAction();
        Assert.Null(current());
    }

    // --- parry ---

    ParryExecuter ParryScene(out ActionExecuter executer, out ActionStateObserver observer, out Func<ActionData> current)
    {
        SilentSoundEffectPlayer();
        Fighters();
        executer = new ActionExecuter();
        observer = new ActionStateObserver(executer);
        current = Watch(executer);
        // The observer and the parry share one executer, and the parry acts for the player.
        return new ParryExecuter(observer, executer, player);
    }

    [Fact]
    public void Parry_NeedsAnActionResource()
    {
        var parry = ParryScene(out var executer, out var observer, out var current);
        executer.AddAction(enemy.DefaultAttack, enemy);
        observer.StartParrySuccessTime();

        // Without any resource point, a parry inside the open window leaves the enemy's action
        // current.
        parry.Parry();
        Assert.Same(enemy, current().Actor);
    }

    [Fact]
    public void Parry_IsPossibleOnlyWhileTheEnemyActs()
    {
        var parry = ParryScene(out var executer, out var observer, out var current);
        GiveResource(player, 1);
        executer.AddAction(player.DefaultAttack, player);

        // The player's own attack is current, so the parry changes nothing and the point stays
        // unspent.
        parry.Parry();
        Assert.Same(player.DefaultAttack, current().Action);
        Assert.Equal(1, player.ActionResourceCounter.Count.Value);
    }

    [Fact]
    public void Parry_InTheWindowInterruptsTheEnemy()
    {
        var parry = ParryScene(out var executer, out var observer, out var current);
        GiveResource(player, 1);
        executer.AddAction(enemy.DefaultAttack, enemy);
        observer.StartParrySuccessTime();

        // Inside the window the parry interrupts: no displaced action is kept and the one point is
        // spent.
        parry.Parry();
        Assert.Equal(ActionType.Parry, current().Action.Type);
        Assert.Null(executer.GotInsertAction);
        Assert.Equal(0, player.ActionResourceCounter.Count.Value);
    }

    [Fact]
    public void Parry_BeforeTheWindowInsertsAFailure()
    {
        var parry = ParryScene(out var executer, out var observer, out var current);
        GiveResource(player, 1);
        executer.AddAction(enemy.DefaultAttack, enemy);

        // Pressed before StartParrySuccessTime, the parry is early: ParryFail is inserted and the
        // enemy attack is held as GotInsertAction.
        parry.Parry();
        Assert.Equal(ActionType.ParryFail, current().Action.Type);
        Assert.Same(enemy, executer.GotInsertAction.Actor);
    }

    [Fact]
    public void Parry_AfterTheWindowClosesDoesNothing()
    {
        var parry = ParryScene(out var executer, out var observer, out var current);
        GiveResource(player, 1);
        executer.AddAction(enemy.DefaultAttack, enemy);
        observer.StartParrySuccessTime();
        observer.FinishParrySuccessTime();

        // Once the window has closed, a press neither changes the action nor spends the point.
        parry.Parry();
        Assert.Same(enemy.DefaultAttack, current().Action);
        Assert.Equal(1, player.ActionResourceCounter.Count.Value);
    }

    // --- resources, recast and the enemy AI ---

    [Fact]
    public void ActionResource_IsGainedEachActionTimeAndCappedAtFive()
    {
        Fighters();
        // Seven fills would give seven points, but the count stops at five.
        GiveResource(player, 7);
        Assert.Equal(5, player.ActionResourceCounter.Count.Value);
    }

    [Fact]
    public void EnemyAi_WaitsForTheRecastThenSpendsCostAndQueuesTheSkill()
    {
        SilentSoundEffectPlayer();
        // Recast 1 and cost 2: the 3 points cover the cost, but the recast has not yet elapsed.
        var skill = Skill(1, 1, 2);
        Fighters(enemySkills: new List<SkillEntity> { skill });
        var executer = new ActionExecuter();
        var current = Watch(executer);
        var ai = new EnemyAiProgressor(enemy, executer);
        var recast = new RecastTimerUpdater(new[] { skill.RecastTimer });
        GiveResource(enemy, 3);

        ai.Update();
        Assert.Null(current());

        // 61 recast updates are enough for a recast of 1 to elapse.
        for (int i = 0; i < 61; i++) recast.Update();
        ai.Update();
        Assert.Same(skill, current().Action);
        // Queuing the skill spends 2 of the 3 points and restarts its recast.
        Assert.Equal(1, enemy.ActionResourceCounter.Count.Value);
        Assert.False(skill.RecastTimer.IsElapsed);
    }

    [Fact]
    public void EnemyAi_LeavesASkillItCannotAfford()
    {
        SilentSoundEffectPlayer();
        // Recast 0 but cost 3 against 2 points: the AI queues nothing and spends nothing.
        var costly = Skill(1, 0, 3);
        Fighters(enemySkills: new List<SkillEntity> { costly });
        var executer = new ActionExecuter();
        var current = Watch(executer);
        GiveResource(enemy, 2);

        new EnemyAiProgressor(enemy, executer).Update();
        Assert.Null(current());
        Assert.Equal(2, enemy.ActionResourceCounter.Count.Value);
    }

    // --- player's selection ---

    [Fact]
    public void AxisSelection_PicksTheSkillInTheStickDirection()
    {
        SilentSoundEffectPlayer();
        // Eight skills, ids 1 to 8, with no cost or recast, so only the stick direction decides.
        Fighters(playerSkills: Enumerable.Range(1, 8).Select(id => Skill(id, 0, 0)).ToList());
        var selector = new SkillSelector(player, new ActionExecuter());
        SkillEntity selected = null;
        selector.OnChangeSelectTarget.Subscribe(target => selected = target?.Origin);

        SkillEntity Select(float horizontal, float vertical)
        {
            // Each pick first ends the previous selection, then holds the stick for 30 Progress
            // calls.
            selector.SelectEndAction();
            selector.SetHorizontal(horizontal);
            selector.SetVertical(vertical);
            for (int i = 0; i < 30; i++) selector.Progress();
            return selected;
        }

        // angle = atan2(y, x) + π; skill i is centred on (8 - i) * π / 4
        Assert.Same(player.Skills[0], Select(-1, 0));
        // (0, 1) gives π/2 + π = 3π/2 = (8 − 2)π/4, which is Skills[2]. (1, 0) gives 0 + π = (8 −
        // 4)π/4, which is Skills[4]. (0, −1) gives −π/2 + π = (8 − 6)π/4, which is Skills[6].
        Assert.Same(player.Skills[2], Select(0, 1));
        Assert.Same(player.Skills[4], Select(1, 0));
        Assert.Same(player.Skills[6], Select(0, -1));
        // A stick pushed 0.3 to the right is too small a deflection to select anything.
        Assert.Null(Select(0.3f, 0));

        // with no items to choose from, the stick selects nothing
        var items = new ItemSelector(player, new List<ItemEntity>(), new ActionExecuter());
        ItemEntity item = null;
        items.OnChangeSelectTarget.Subscribe(target => item = target?.Origin);
        items.SetHorizontal(1);
        for (int i = 0; i < 30; i++) items.Progress();
        Assert.Null(item);
    }

    [Fact]
    public void SkillInstall_SwapsSlotsWhenAlreadyInstalled()
    {
        var container = new SkillContainer();
        container.Get(9);
        container.Install(8, 0);
        Assert.Equal(9, container.InstalledSkillIds[0]);
        Assert.False(container.IsInstalled(1));

        // Slot 0 already holds 9; the expected result moves 9 to slot 1 rather than dropping it.
        container.Install(1, 0);
        Assert.Equal(new[] { 2, 9 }, container.InstalledSkillIds.Take(2));
    }

    [Fact]
    public void ItemInstall_SwapsSlotsWhenAlreadyInstalled()
    {
        var container = new ItemContainer();
        container.SetInitItem();
        container.Install(0, 2);
        // The expected order 3, 2, 1, 4 shows the items in slots 0 and 2 trading places while the
        // others stay put.
        Assert.Equal(new[] { 3, 2, 1, 4 }, container.InstalledItems.Select(item => item.Id));
    }

    // --- field rules the battle feeds ---

    [Fact]
    public void Level_BorderGrowsByHalfEachLevel()
    {
        // 10 for level 2, then 15 more for level 3
        Assert.Equal(2, LevelCalculator.Level(25));
        // 25 points in total stay at level 2 and one more reaches level 3, so the border must be
        // passed, not merely reached.
        Assert.Equal(3, LevelCalculator.Level(26));
    }

    [Fact]
    public void MenuPointer_WrapsAroundVertically()
    {
        var pointer = new MenuPointer(1, 5, 999);
        // From row 0, moving up wraps to the last of five rows, 4, and moving down from there
        // wraps back to 0.
        pointer.PosMoveUp();
        Assert.Equal(4, pointer.YPos);
        pointer.PosMoveDown();
        Assert.Equal(0, pointer.YPos);
    }

    [Fact]
    public void MenuPointer_StaysWithinTheItemCount()
    {
        var pointer = new MenuPointer(2, 4, 6);
        // Only 6 of the 2 × 4 cells hold items. The expected positions show the pointer kept on an
        // item cell, and moving down from (1, 1) wrapping to row 0.
        pointer.Trans(3);
        pointer.PosMoveRight();
        Assert.Equal((1, 1), (pointer.XPos, pointer.YPos));
        pointer.PosMoveDown();
        Assert.Equal((1, 0), (pointer.XPos, pointer.YPos));
    }
}
