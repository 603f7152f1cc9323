/*
 * Plays a battle's chain of timeline cuts on one PlayableDirector, moving to the next asset in the
 * current cut list each time the director stops, and asking the action executer for the next
 * action when the list runs out. Initialize wires the executer's events: a new action loads its
 * cuts from a CurrentCutSceneProvider, and a null action marks a stay. An insert saves the playing
 * list, index and time so they can be restored later, and an interrupt pauses. Every cut is
 * preceded by a reset of the cell, gaussian, para and camera effects.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.Playables;

public class BattleCutProgressor : MonoBehaviour
{
    private ActionExecuter actionExecuter;
    private CurrentCutSceneProvider currentCutSceneProvider;
    private IReadOnlyList<PlayableAsset> playingSceneCuts;

    /// <summary>
    /// Position in playingSceneCuts of the cut being played; CutSceneUpdate advances it each time
    /// the director stops.
    /// </summary>
    private int currentCutIndex;
    /// <summary>
    /// Set when the current action becomes null or an insert or interrupt arrives; CutSceneEnd then
    /// plays stay cuts after asking for the next action.
    /// </summary>
    private bool isStay;
    /// <summary>
    /// True only while CutSceneEnd's restore branch calls SetNextAction, so TargetCutSceneSetUp
    /// keeps the restored cut index instead of zeroing it.
    /// </summary>
    private bool isRecoverActionGotInsert;

    [SerializeField]
    private PlayableDirector director;
    [SerializeField]
    private PlayableAsset[] battleStartScene;
    [SerializeField]
    private ParryJudgeTrack parryJudgeTrack;
    [SerializeField]
    private BattleCutPauseReceiver pauceReceiver;
    [SerializeField]
    private CellParameterProvider[] cutSceneCells;
    [SerializeField]
    private CutCellParameter[] cutCellParameters;
    [SerializeField]
    private GaussianEffectController[] gaussians;
    [SerializeField]
    private ParaController[] paras;
    [SerializeField]
    private CameraController cameraController;
    [SerializeField]
    private MasterSkillDatabaseReader masterSkillDatabaseReader;
    [SerializeField]
    private MasterItemDatabaseReader masterItemDatabaseReader;
    [SerializeField]
    private SpriteRenderer backGroundRend;
    [SerializeField]
    private BackGroundDatabase backGroundDatabase;

    /// <summary>
    /// Snapshot taken on an action insert; while sceneDataGotInsert is non-null a restore is
    /// pending and CutReset leaves director.initialTime untouched.
    /// </summary>
    private IReadOnlyList<PlayableAsset> sceneDataGotInsert;
    private float pauseTimeGotInsert;
    private int cutIndexGotInsert;

    /// <summary>
    /// True when the background renderer or camera controller is unassigned; CutPlay then returns
    /// before touching the director.
    /// </summary>
    private bool isDisabled
    {
        get
        {
            if (backGroundRend == null)
            {
                return true;
            }
            if (cameraController == null)
            {
                return true;
            }
            return false;
        }
    }

    public void Initialize(
        ActionExecuter actionExecuter,
        ActionStateObserver actionStateObserver,
        EnemyBattleSceneSetting cutSceneSetting,
        FieldColorSetting cutCellColorSetting, 
        int backGroundId)
    {
        this.actionExecuter = actionExecuter;
        this.currentCutSceneProvider = new CurrentCutSceneProvider(cutSceneSetting, masterSkillDatabaseReader, masterItemDatabaseReader);
        parryJudgeTrack.Initialize(actionStateObserver);
        // Each stop of the director runs CutSceneUpdate, which is what chains the cuts of a list
        // together.
        director.stopped += CutSceneUpdate;

        actionExecuter.OnChangeCurrentAction.Subscribe((actionData) =>
        {
            if (actionData == null)
            {
                isStay = true;
            }
            else
            {
                isStay = false;
                TargetCutSceneSetUp(actionData);
            }
        });

        // Pausing keeps director.time at the insert point so it can be saved with the list and
        // index; initialTime is zeroed here because CutReset skips that while a snapshot exists.
        actionExecuter.OnActionInsert.Subscribe((_) =>
        {
            director.Pause();

            sceneDataGotInsert = playingSceneCuts;
            pauseTimeGotInsert = (float)director.time;
            cutIndexGotInsert = currentCutIndex;

            director.initialTime = 0;

            isStay = true;
        });

        actionExecuter.OnActionInterrupt.Subscribe((_) =>
        {
            director.Pause();
            isStay = true;
        });

        // Only the "BattleEnd" code unhooks CutSceneUpdate before pausing, so no further cut or
        // next action follows.
        pauceReceiver.OnCutPause
            .Where(code => code == "BattleEnd")
            .Subscribe(code =>
            {
                director.stopped -= CutSceneUpdate;
                CutPause();
            });

        foreach (var cell in cutCellParameters)
        {
            cell.Initialize(cutCellColorSetting.PropOverColor);
        }

        foreach (var para in paras)
        {
            para.Init();
            para.ResetParameter();
        }

        foreach (var gaussian in gaussians)
        {
            gaussian.ResetParameter();
        }

        playingSceneCuts = battleStartScene;

        CutPlay();

        backGroundRend.sprite = backGroundDatabase.Search(backGroundId);
    }

    private void TargetCutSceneSetUp(ActionData actionData)
    {
        // A restore keeps the index set by CutSceneEnd; otherwise the new action's cuts start at
        // the first one.
        if (!isRecoverActionGotInsert)
        {
            currentCutIndex = 0;
        }
        
        playingSceneCuts = currentCutSceneProvider.Provide(actionData);

        CutPlay();
    }

    private void CutSceneUpdate(PlayableDirector playableDirector)
    {
        // Example: with a list of 3 cuts, the stop after index 2 raises the index to 3, which is
        // not below Count, so the list ends.
        ++currentCutIndex;

        if (currentCutIndex >= playingSceneCuts.Count)
        {
            CutSceneEnd();
        }
        else
        {
            CutPlay();
        }
    }

    private void CutSceneEnd()
    {
        // The saved list, index and start time are put back before SetNextAction, and the snapshot
        // is cleared only afterwards so any cut played during that call keeps the saved
        // initialTime.
        if (sceneDataGotInsert != null)
        {
            playingSceneCuts = sceneDataGotInsert;
            currentCutIndex = cutIndexGotInsert;
            director.initialTime = pauseTimeGotInsert;

            isRecoverActionGotInsert = true;

            actionExecuter.SetNextAction();

            sceneDataGotInsert = null;
            isRecoverActionGotInsert = false;

            return;
        }

        // isStay is read after SetNextAction, so an action change raised during that call decides
        // whether stay cuts play from index 0.
        actionExecuter.SetNextAction();

        if (isStay)
        {
            currentCutIndex = 0;
            playingSceneCuts = currentCutSceneProvider.StayCutProvide();
            CutPlay();
        }
    }

    private void CutPlay()
    {
        if (isDisabled)
        {
            return;
        }

        // Effects are reset before the new asset is bound, then the director plays it.
        CutReset();
        CutSetUp();
        director.Play();
    }

    private void CutSetUp()
    {
        var asset = playingSceneCuts[currentCutIndex];
        director.playableAsset = asset;
        var playableAssetOutPuts = asset.outputs;
        var playingObjects = new List<GameObject>();
        // Gathers the GameObjects bound to this asset's Animator outputs; cells among them are
        // shown and all others hidden.
        foreach (var ouput in playableAssetOutPuts)
        {
            var trackObject = director.GetGenericBinding(ouput.sourceObject);
            if (ouput.outputTargetType == typeof(Animator))
            {
                var animatorObj = ((Animator)trackObject).gameObject;
                playingObjects.Add(animatorObj);
            }
        }

        foreach (var cell in cutSceneCells)
        {
            if (playingObjects.Contains(cell.gameObject))
            {
                cell.gameObject.SetActive(true);
            }
            else
            {
                cell.gameObject.SetActive(false);
            }
        }
    }

    private void CutReset()
    {
        // Zeroing is skipped while an insert snapshot exists so the time restored by CutSceneEnd
        // is kept.
        if (sceneDataGotInsert == null)
        {
            director.initialTime = 0;
        }

        foreach (var cell in cutSceneCells)
        {
            if (cell == null)
            {
                continue;
            }
            cell.CellParameterReset();
        }

        foreach (var gaussian in gaussians)
        {
            gaussian.ResetParameter();
        }

        foreach (var para in paras)
        {
            para.ResetParameter();
        }

        backGroundRend.gameObject.transform.localScale = Vector3.one;
        cameraController.EffectReset();
    }

    public void CutRestart()
    {
        director.Resume();
    }

    public void CutPause()
    {
        director.Pause();
    }
}
