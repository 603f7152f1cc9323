/*
 * Plays a sequence of timeline cuts through one PlayableDirector. While it runs, it switches to a
 * dedicated cut-scene camera and fades out the BGM; at the end it restores the earlier camera and
 * BGM and signals completion. CutScenePlay loads the first cut, resets the effect controllers and
 * starts a coroutine that plays the cut and switches cameras. Each time the director stops,
 * ProgressCut advances the index, loads the next cut, shows only the cell controllers bound to an
 * Animator track, and plays again. Initialize must be called first because it stores the camera
 * changer and hooks the stopped event that drives the sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.Playables;

namespace Field.Event
{
    public class CutSceneEventExecuter : MonoBehaviour
    {
        [SerializeField]
        private PlayableDirector director;
        [SerializeField]
        private CameraController cutSceneCamera;
        [SerializeField]
        private CurrentStageController currentStageController;
        [SerializeField]
        private GaussianEffectController[] gaussians;
        [SerializeField]
        private ParaController[] paras;
        [SerializeField]
        private CutCellParameter[] cellParameters;
        [SerializeField]
        private CellParameterProvider[] cellControllers;
        [SerializeField]
        private FadeManager fadeManager;

        private CameraController beforeCamera;
        private CameraChanger cameraChanger;
        private string beforeBgmKey;


        Subject<Unit> cutSceneEventEndSubject = new Subject<Unit>();
        public IObservable<Unit> OnCutSceneEventEnd => cutSceneEventEndSubject;

        public void Initialize(CameraChanger cameraChanger)
        {
            this.cameraChanger = cameraChanger;
            cutSceneCamera.gameObject.SetActive(false);
            // This stopped handler is what advances the sequence; each call to Initialize adds
            // another handler, so it is meant to run once.
            director.stopped += (PlayableDirector director) => { ProgressCut(); };
        }

        public void CutScenePlay(CutSceneEventData data)
        {
            // The index restarts so ProgressCut counts from the first cut, and the current camera
            // is kept so it can be restored after the last cut.
            currentCutIndex = 0;
            beforeCamera = cameraChanger.currentCameraController;
            // The data must hold at least one cut, or this indexing throws.
            director.playableAsset = data.CutScenes[0];
            beforeBgmKey = SingletonMonoBehaviour<BGMPlayer>.Instance.FadeOut(0.5f);
            foreach (var parameter in cellParameters)
            {
                parameter.Initialize(currentStageController.currentStage.ColorSetting.PropOverColor);
            }
            foreach (var controller in cellControllers)
            {
                // Every cell controller is shown for the first cut; later cuts show only those
                // their tracks animate.
                controller.gameObject.SetActive(true);
            }
            foreach (var gauss in gaussians)
            {
                gauss.ResetParameter();
            }
            foreach (var para in paras)
            {
                para.ResetParameter();
            }
            currentCutSceneData = data;
            // The coroutine is started by name, so this string must match the CutSceneSetUp method
            // name.
            StartCoroutine("CutSceneSetUp");
        }

        private void ProgressCut()
        {
            // Example with 3 cuts: the stops after cuts 0 and 1 load cuts 1 and 2, and the stop
            // after cut 2 makes the index 3, which ends the event.
            currentCutIndex++;
            if (currentCutIndex >= currentCutSceneData.CutScenes.Count)
            {
                // On the last stop the camera is restored first, subscribers are notified, and
                // then the BGM resumes and the effects are reset so the next play starts clean.
                cameraChanger.Change(beforeCamera, beforeCamera.Setting);
                cutSceneEventEndSubject.OnNext(Unit.Default);
                SingletonMonoBehaviour<BGMPlayer>.Instance.Play(beforeBgmKey);
                CutPlayerReset();
                return;
            }
            var cutScene = currentCutSceneData.CutScenes[currentCutIndex];
            director.playableAsset = cutScene;

            var gameObjects = new List<GameObject>();
            // Gathers the GameObjects of the Animators bound to this cut's tracks; outputs of
            // other types are ignored.
            foreach (var binding in cutScene.outputs)
            {
                var outputBinding = director.GetGenericBinding(binding.sourceObject);
                if (binding.outputTargetType == typeof(Animator))
                {
                    var animator = (Animator)outputBinding;
                    gameObjects.Add(animator.gameObject);
                }
            }
            // Cell controllers whose objects this cut does not animate are hidden for the cut.
            foreach (var controller in cellControllers)
            {
                if (gameObjects.Contains(controller.gameObject))
                {
                    controller.gameObject.SetActive(true);
                }
                else
                {
                    controller.gameObject.SetActive(false);
                }
            }
            // Effect values are reset before playing so nothing carries over from the previous
            // cut.
            CutPlayerReset();
            director.Play();
        }

        private void CutPlayerReset()
        {
            foreach (var controller in cellControllers)
            {
                controller.CellParameterReset();
            }
            foreach (var gauss in gaussians)
            {
                gauss.ResetParameter();
            }
            foreach (var para in paras)
            {
                para.ResetParameter();
            }
            cutSceneCamera.EffectReset();
        }

        IEnumerator CutSceneSetUp()
        {
            director.Play();
            yield return null;
            // The camera is switched one frame after playback starts, and it uses the earlier
            // camera's setting.
            cameraChanger.Change(cutSceneCamera, beforeCamera.Setting);
        }
        /// <summary>
        /// Shared between CutScenePlay and ProgressCut to track which cut of which event is
        /// playing.
        /// </summary>
        private int currentCutIndex;
        private CutSceneEventData currentCutSceneData;
    }
}
