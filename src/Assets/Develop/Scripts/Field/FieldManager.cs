/*
 * Builds the field scene in Start. It first makes the menu, state and camera objects that the UI,
 * input and event parts share. It then picks the player data from one of three sources, in order:
 * a return from battle, a loaded save, or a new game. Every executor and manager is wired with
 * that data, and the stage is either restored with the enemies that are left or entered fresh.
 * After a 0.5-second fade-in, it resumes the event that the battle interrupted or hands control
 * back to the player.
 */
using System.Linq;
using Field.Event;
using Field.Event.Talk;
using Menu;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace Field
{
    /// <summary>
    /// フィールドシーンの開始　戦闘帰り、続きから、はじめからのデータでフィールドを組み立てる
    /// </summary>
    public class FieldManager : MonoBehaviour
    {
        [SerializeField] private Transform playerTransform;
        [SerializeField] private int initialStageId;
        [SerializeField] private FieldUiManager fieldUiManager;
        [SerializeField] private FieldInputControllManager inputControllManager;
        [SerializeField] private EventExecutor eventExecutor;
        [SerializeField] private AccesibleEventChecker accesibleEventChecker;
        [SerializeField] private CutSceneEventExecuter cutSceneEventExecuter;
        [SerializeField] private ShopEventExecuter shopEventExecuter;
        [SerializeField] private TalkEventActionExecuter talkEventActionExecuter;
        [SerializeField] private CurrentStageController currentStageController;
        [SerializeField] private MasterItemDatabaseReader itemDatabaseReader;
        [SerializeField] private FadeManager fadeManager;
        [SerializeField] private CameraController fieldCamera;
        [SerializeField] private PostProcessVolume postProcessVolume;

        private void Start()
        {
            var menuController = new MenuController();
            var menuGenerator = new MenuGenerator(menuController);
            // The state manager subscribes to the executor's event streams in its constructor, so
            // it exists before any event can run.
            var stateManager = new FieldStateManager(eventExecutor, menuGenerator);
            var cameraChanger = new CameraChanger(postProcessVolume);
            // The field camera is chosen before any stage content or pointer needs a camera.
            cameraChanger.Change(fieldCamera);

            //戦闘帰り、続きから、はじめからの順にデータを決める
            PlayerFieldData playerFieldData = null;
            int stageId = initialStageId;
            var beforeFieldData = BeforeFieldDataProvider.data;
            if (beforeFieldData != null)
            {
                // Clearing the handoff means a later scene start is not taken as another return
                // from battle.
                BeforeFieldDataProvider.data = null;
                playerFieldData = beforeFieldData.PlayerFieldData;
                // The carried data still refers to the previous scene's player, so it is moved
                // onto this scene's transform before the position is restored.
                playerFieldData.ChangeTransform(playerTransform);
                playerTransform.position = beforeFieldData.PlayerPosition;
                stageId = beforeFieldData.StageId;
            }
            else if (LoadSettingProvider.isLoadable && SaveData.LoadExecutor.IsExistsSaveData)
            {
                // The loader fills playerFieldData and stageId through ref. This branch runs only
                // when loading is allowed and a save exists.
                SaveData.LoadExecutor.Load(playerTransform, ref playerFieldData, ref stageId);
            }
            else
            {
                // New game: flags are reset, and the data starts from the no-save constructor.
                SingletonMonoBehaviour<FlagManager>.Instance.Init();
                playerFieldData = new PlayerFieldData(playerTransform);
            }

            var saveExecutor = new SaveData.SaveExecutor(playerFieldData, currentStageController);
            var titleSceneLoader = new TitleSceneLoader(fadeManager, saveExecutor);
            var fieldMenuManager = new PlayerFieldMenuManager(playerFieldData, menuGenerator, itemDatabaseReader, titleSceneLoader);

            // Each of these receives the playerFieldData chosen above, so they must come after the
            // three-way choice.
            fieldUiManager.Initialize(playerFieldData, cameraChanger, stateManager, fieldMenuManager);
            inputControllManager.Initialize(stateManager, menuController, fieldMenuManager);
            eventExecutor.Init(playerFieldData);
            accesibleEventChecker.Initialize(playerFieldData, new AccesiblePropProvider(), stateManager);
            cutSceneEventExecuter.Initialize(cameraChanger);
            shopEventExecuter.Initialize(menuGenerator, playerFieldData);
            talkEventActionExecuter.Initialize(playerFieldData);

            if (beforeFieldData != null)
            {
                //戦った敵(中断したイベントの一つ前)を除いて戻す
                var foughtEnemy = beforeFieldData.EventDatas[beforeFieldData.NextEventIndex - 1];
                // Only the fought enemy is filtered out; every other saved enemy is recreated.
                currentStageController.RestoreStage(stageId, beforeFieldData.EnemyPropParameters.Where(enemy => enemy != foughtEnemy).ToList());
            }
            else
            {
                currentStageController.TransStage(stageId);
            }

            SingletonMonoBehaviour<BGMPlayer>.Instance.Play("Field");
            fadeManager.FadeInStart(() =>
            {
                //戦闘で中断したイベントの続き
                if (beforeFieldData != null && beforeFieldData.NextEventIndex < beforeFieldData.EventDatas.Length)
                {
                    eventExecutor.SetUp(beforeFieldData.EventDatas, beforeFieldData.NextEventIndex);
                    return;
                }
                // The state starts as Stay, so the player gets control only here, after the fade
                // ends.
                stateManager.SetState(FieldState.Default);
            }, 0.5f);
        }
    }
}
