/*
 * Carries out a Move step: after a sound and a fade out, it repositions the player and the
 * inadaTransform object and switches the stage. It then fades back in, and only after that signals
 * the end that EventExecutor uses to advance.
 */
using System;
using UniRx;
using UnityEngine;

namespace Field.Event
{
    public class MoveEventExecutor : MonoBehaviour
    {
        [SerializeField]
        private FadeManager fadeManager;

        [SerializeField]
        private Transform playerTransform;
        [SerializeField]
        private Transform inadaTransform;
        [SerializeField]
        private CurrentStageController stageController;

        private Subject<Unit> moveEventEndSubject = new Subject<Unit>();

        public IObservable<Unit> OnMoveEventEnd => moveEventEndSubject;


        public void MoveExecute(MoveEventData data)
        {
            SingletonMonoBehaviour<SoundEffectPlayer>.Instance.DefaultPlay("MoveEvent", 1f);
            fadeManager.FadeOutStart(() => 
            {
                playerTransform.position = data.TargetPos;
                // Sets the second object 0.1 further along z: a target of (2, 0, 5) puts it at (2,
                // 0, 5.1).
                inadaTransform.position = data.TargetPos + new Vector3(0, 0, 0.1f);
                stageController.TransStage(data.NextStageId);
                fadeManager.FadeInStart(() =>
                {
                    moveEventEndSubject.OnNext(Unit.Default);
                }, 0.5f);
            }, 0.5f);
        }
    }
}
