/*
 * Sets up one battle scene in Start. It takes player, enemy, stage and item data from the field's
 * battle setting, or from inspector values when no setting is present. It then builds the
 * characters, a shared action queue, the skill and item selectors, the timer updaters and the
 * enemy AI, and hands them to the UI, cut-scene, camera, updater and input components. Most parts
 * are linked through one BattleStateManager and one ActionExecuter, so creation order matters:
 * characterSender must exist before the private factory methods run, and items must exist before
 * the recast updater is built. The state moves from WaitStart to Default only after the UI, the
 * updater and the other listeners are set up.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class BattleInitializer : MonoBehaviour
{
    [SerializeField] private BattleUpdater battleUpdater;
    [SerializeField] private BattleInputManager inputManager;
    [SerializeField] private TemporaryPlayerBattleParameterData temporaryPlayerParameterData;
    [SerializeField] private int enemyDataId;
    [SerializeField] private FieldColorSetting cutCellColorSetting;
    [SerializeField] private MasterEnemyDatabaseReader masterEnemyDatabaseReader;
    [SerializeField] private MasterSkillDatabaseReader masterSkillDataBaseReader;
    [SerializeField] private BattleUiManager battleUiManager;
    [SerializeField] private FadeManager fadeManager;
    [SerializeField] private BattleCutProgressor cutProgressor;
    [SerializeField] private CameraController renderEffect;
    [SerializeField] private UnityEngine.Rendering.PostProcessing.PostProcessVolume postProcessVolume;
    [SerializeField] private int backGroundId;

    private List<ItemEntity> itemEntities = new List<ItemEntity>();
    private CharacterSender characterSender;

    //チュートリアルバトルかどうか
    [SerializeField] private bool isTutorialBattle = false;
    [SerializeField] private BattleTutorialProgressor tutorialProgressor;
    [SerializeField] private BattleCutPauseReceiver pauseReceiver;
    [SerializeField] private ActionExecuteTrack actionExecuteTrack;
    [SerializeField] private MasterItemDatabaseReader masterItemDatabaseReader;

    private void Start()
    {
        SingletonMonoBehaviour<SoundEffectPlayer>.Instance.DefaultPlay("Encount", 1.0f);

        //Datas
        ICharacterParameterData playerParameterData = temporaryPlayerParameterData;
        // Stays null when no battle setting data exists, and is then passed to the camera setup as
        // null.
        RenderEffectSetting renderEffectSetting = null;


        //バトルアイテム情報を格納
        ItemContainer itemContainer = null;
        // isUsableItem guards every read of itemContainer; while it stays false, the container
        // remains null and is never touched.
        bool isUsableItem = false;
        if (SingletonMonoBehaviour<FlagManager>.Instance == null)
        {
            //フィールドからバトルが開始されていない状態でデバッグプレイされた場合はアイテムコンテナを適当に設定する
            itemContainer = TemporaryItemContainer();
            isUsableItem = true;
        }

        // When present, its values replace the inspector defaults for player data, enemy id,
        // post-process profile, render effect setting and background id, and the tutorial flag is
        // read from FlagUtility.
        if (Field.BattleSettingDataProvider.Data != null)
        {
            var battleSettingData = Field.BattleSettingDataProvider.Data;
            playerParameterData = battleSettingData.PlayerParameterData;
            enemyDataId = battleSettingData.EnemyDataId;
            postProcessVolume.profile = battleSettingData.PostProcessProfile;
            renderEffectSetting = battleSettingData.RenderEffectSetting;
            backGroundId = battleSettingData.StageTypeId;
            isTutorialBattle = FlagUtility.IsTutorialBattle;

            //アイテムを使用できるならアイテムのデータを持ってくる
            if (FlagUtility.IsUsableItem)
            {
                isUsableItem = true;
                // The container is taken from the field data that preceded this battle.
                itemContainer = Field.BeforeFieldDataProvider.data.PlayerFieldData.ItemContainer;
            }
        }

        //敵のパラメータを渡す
        MasterEnemyData enemyData = masterEnemyDatabaseReader.SearchData(enemyDataId);

        //Characterの生成と登録
        characterSender = new CharacterSender(playerParameterData, enemyData.ParamterData, masterSkillDataBaseReader);
        //Actionの設定・登録
        ActionExecuter actionExecuter = ActionExecuter();
        // ActionExecuter() reads characterSender, so the CharacterSender must already be built; it
        // also subscribes each character's action timer to queue that character's default attack
        // on this executer.
        SkillSelector skillSelector = new SkillSelector(characterSender.Player, actionExecuter);

        //アイテムの生成
        ItemEntityGenerator itemGenerator = new ItemEntityGenerator(masterItemDatabaseReader);
        // Items must be generated here, before RecastTimerUpdater() runs further down, because
        // that method collects the recast timer of every entry in itemEntities.
        if (isUsableItem)
        {
            foreach (var itemInfo in itemContainer.InstalledItems)
            {
                itemEntities.Add(itemGenerator.Generate(itemInfo));
            }
        }
        // When items are disabled, the selector receives an empty list rather than null.
        ItemSelector itemSelector = new ItemSelector(characterSender.Player, itemEntities, actionExecuter);

        //戦闘状態を監視するもの達の生成
        BattleStateManager battleStateManager = new BattleStateManager(characterSender);            
        //戦士たちの行動(スキル使用や通常攻撃)を監視するもの
        ActionStateObserver observer = new ActionStateObserver(actionExecuter);
        //戦闘の終いの処理をするやつ
        BattleEndExectuor battleEndExectuor = new BattleEndExectuor(battleStateManager, characterSender, enemyData);
        //ゲームオーバー監察官
        GameOverExecuter gameOverExecuter = new GameOverExecuter(battleStateManager);
        //UiManagerの初期化
        battleUiManager.Initialize(characterSender.Player, skillSelector,itemSelector,battleStateManager, enemyData, actionExecuter, observer, battleEndExectuor);
        //カット演出の再生
        cutProgressor.Initialize(actionExecuter, observer, enemyData.CutSceneSetting, cutCellColorSetting, backGroundId);
        //効果音の再生やポストエフェクトを使えるように
        renderEffect.SetUp(renderEffectSetting, battleStateManager);

        //Progressorの初期化 状態異常
        StateEffectTimerUpdater stateEffectTimerUpdater = StateEffectTimerUpdater();
        //リキャストタイマー
        RecastTimerUpdater recastTimerUpdater = RecastTimerUpdater();
        //行動タイマー
        ActionTimerUpdater actionTimerUpdater = ActionTimerUpdater();
        //敵AI
        Battle.AI.EnemyAiProgressor enemyAiProgressor = new Battle.AI.EnemyAiProgressor(characterSender.Enemy, actionExecuter);
        //戦闘速度を母体する人
        BattleSpeedManager battleSpeedManager = new BattleSpeedManager(battleStateManager);
        //上記のタイマーと敵AIから戦闘を進行させるやつ
        BattleProgressor battleProgressor = new BattleProgressor(stateEffectTimerUpdater, actionTimerUpdater, recastTimerUpdater, actionExecuter, enemyAiProgressor);
        //戦闘速度を指定したアクションの演出速度に影響させるやつ
        actionExecuteTrack.Initialize(actionExecuter, battleSpeedManager);
        //戦闘進行を担当するScript
        battleUpdater.initialize(battleProgressor, skillSelector, itemSelector, battleStateManager);

        //Controllerの初期化
        SkillSelectStarter skillSelectStarter = new SkillSelectStarter(battleStateManager);
        // The start and finish objects for skill and item selection all share the one state
        // manager, and the controllers built from them are handed to inputManager below.
        SkillSelectFinisher skillSelectFinisher = new SkillSelectFinisher(battleStateManager);
        PlayerSkillSelectController skillSelectController = new PlayerSkillSelectController(skillSelector, skillSelectFinisher);
        ItemSelectStarter itemSelectStarter = new ItemSelectStarter(battleStateManager);
        ItemSelectFinisher itemSelectFinisher = new ItemSelectFinisher(battleStateManager);
        PlayerItemSelectController itemSelectController = new PlayerItemSelectController(itemSelector, itemSelectFinisher);
        
        ParryExecuter parryExecuter = new ParryExecuter(observer, actionExecuter, characterSender.Player);
        // The default controller also receives isUsableItem, the same flag that decided whether
        // items were generated.
        PlayerBattleDefaultController defaultController = new PlayerBattleDefaultController(skillSelectStarter, parryExecuter, itemSelectStarter, isUsableItem);
        BattleFinishController finishController = new BattleFinishController(fadeManager, battleStateManager);
        //BGMを再生
        //バトルBGM
        SingletonMonoBehaviour<BGMPlayer>.Instance.Play("Battle",volume:0.3f);

        //ここでバトル終了を監視
        pauseReceiver.OnCutPause
            .Where(code => code == "BattleEnd")
            .Subscribe(code =>
         {
             // A cut-scene pause carrying the code BattleEnd switches the battle into
             // BattleFinish; the Where above filters out all other codes.
             battleStateManager.SetState(BattleState.BattleFinish);
         });

        //初めの状態を作る
        battleStateManager.SetState(BattleState.Default);
        //プレイヤーのコントローラーの初期化
        inputManager.Initialize(battleStateManager, defaultController, skillSelectController, itemSelectController, finishController);
        //チュートリアル
        if (isTutorialBattle)
        {
            // Tutorial setup runs last, after the state is set to Default and input is
            // initialized.
            tutorialProgressor.Init(battleStateManager, actionExecuter, characterSender.Player);
        }
    }

    //アイテムテスト用の関数
    private ItemContainer TemporaryItemContainer()
    {
        // Builds a test container: for i = 1 to 4 it stores ItemInfo(i, 3) and installs possession
        // index i - 1 into slot i - 1, so i = 1 stores ItemInfo(1, 3) and fills slot 0 from
        // possession 0.
        ItemContainer itemContainer = new ItemContainer();
        for (int i = 1; i < 5; i++)
        {
            itemContainer.StoreItem(new ItemInfo(i, 3));
            itemContainer.Install(i - 1, i - 1);  
        }
        return itemContainer;
    }

    //ステート作成
    private StateEffectTimerUpdater StateEffectTimerUpdater()
    {
        // Only the add-effect streams are gathered here; the updater starts with no timers and
        // receives one each time an effect is added to a character.
        List<System.IObservable<IStateEffect>> observables = new List<System.IObservable<IStateEffect>>();
        foreach (var character in characterSender.Characters)
        {
            observables.Add(character.StateEffectManager.OnAddEffect);
        }
        return new StateEffectTimerUpdater(observables);
    }

    private RecastTimerUpdater RecastTimerUpdater()
    {
        // Player skills, enemy skills and item entities all share one recast updater; itemEntities
        // is empty unless items were generated before this call.
        List<RecastTimer> timers = new List<RecastTimer>();
        foreach (var skill in characterSender.Player.Skills)
        {
            timers.Add(skill.RecastTimer);
        }
        foreach (var skill in characterSender.Enemy.Skills)
        {
            timers.Add(skill.RecastTimer);
        }
        foreach (var item in itemEntities)
        {
            timers.Add(item.RecastTimer);
        }
        return new RecastTimerUpdater(timers);
    }

    private ActionExecuter ActionExecuter()
    {
        ActionExecuter actionExecuter = new ActionExecuter();

        foreach (var actor in characterSender.Characters)
        {
            // A C# foreach variable is fresh on each iteration, so each subscription queues the
            // default attack of its own actor whenever that actor's timer elapses.
            actor.ActionTimer.OnElapse.Subscribe(_ =>
            {
                //通常攻撃を登録
                actionExecuter.AddAction(actor.DefaultAttack, actor);
            });
        }

        return actionExecuter;
    }

    private ActionTimerUpdater ActionTimerUpdater()
    {
        // Covers every character held by CharacterSender, which is the player and the enemy.
        List<ActionTimer> timers = new List<ActionTimer>();
        foreach (var actor in characterSender.Characters)
        {
            timers.Add(actor.ActionTimer);
        }
        return new ActionTimerUpdater(timers);
    }
}
