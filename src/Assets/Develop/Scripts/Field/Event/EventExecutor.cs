/*
 * Runs a sequence of event steps one at a time, started by a hit trigger, a player access or a
 * direct SetUp call. Execute dispatches the current step by category. The end signals subscribed
 * in Awake call ProgressEvent, which either runs the next step or ends the sequence. FlagChange
 * advances at once, and Encount leaves the field and passes on the next index instead. Ending
 * hides the event bar if it is shown, signals the end and publishes the talk log.
 */
using Field.Event.Talk;
using System;
using System.Collections;
using UniRx;
using UnityEngine;

namespace Field.Event
{
    public class EventExecutor : MonoBehaviour
    {
        [SerializeField]
        private AccesibleEventChecker accesableEventChecker;
        [SerializeField]
        private TalkEventProgressor talkEventProgressor;
        [SerializeField]
        private TalkEventActionExecuter talkEventActionExecuter;
        [SerializeField]
        private MoveEventExecutor moveEventExecutor;
        [SerializeField]
        private CutSceneEventExecuter cutSceneEventExecuter;
        [SerializeField]
        private ShopEventExecuter shopEventExecuter;
        [SerializeField]
        private HitEventDetector HitEventDetector;
        [SerializeField]
        private EncountExecutor encountExecutor;
        [SerializeField]
        private EventBarController eventBarController;
        [SerializeField]
        private CurrentStageController currentStageController;
        private PlayerFieldData playerFieldData;
        /// <summary>
        /// The step list and position shared by Execute and ProgressEvent; SetUp replaces both, so
        /// a new trigger during a sequence restarts from the new list.
        /// </summary>
        private IEventData[] currentEventDatas;
        private int currentEventIndex;

        Subject<EventCategory> executeEventSubject = new Subject<EventCategory>();
        Subject<Unit> endEventSubject = new Subject<Unit>();
        Subject<string> generateLogSubject = new Subject<string>();

        public IObservable<EventCategory> OnExecuteEvent => executeEventSubject;
        public IObservable<Unit> OnEndEvent => endEventSubject;
        public IObservable<string> OnGenerateLog => generateLogSubject;

        private void Awake()
        {
            HitEventDetector.OnDetectEvent.Subscribe(eventDatas => 
            {
                SetUp(eventDatas);
            });
            moveEventExecutor.OnMoveEventEnd.Subscribe(_ =>
            {
                ProgressEvent();
            });
            cutSceneEventExecuter.OnCutSceneEventEnd.Subscribe(_ =>
            {
                ProgressEvent();
            });
            talkEventProgressor.OnTalkEnd.Subscribe(_ =>
            {
                ProgressEvent();
            });
            shopEventExecuter.OnEnd.Subscribe(_ =>
            {
                ProgressEvent();
            });
        }

        public void Init(PlayerFieldData playerFieldData)
        {
            this.playerFieldData = playerFieldData;
        }

        /// <summary>
        /// プレイヤーの操作によってイベントを実行し始める時に実行する
        /// </summary>
        public void Access()
        {
            // Does nothing while the checker reports a NullEventProp, meaning no prop is in reach.
            var target = accesableEventChecker.CurrentAccessibleProp;
            if (target is NullEventProp) return;
            SystemSoundUtility.Decision();
            SetUp(target.AccessEventDatas);
        }

        /// <summary>
        /// ストーリー展開等でイベント実行を始める時に実行する
        /// </summary>
        public void SetUp(IEventData[] eventDatas,int currentEventIndex = 0)
        {
            currentEventDatas = eventDatas;
            this.currentEventIndex = currentEventIndex;
            // The log is reset here and published in EndEvent, so each published log belongs to
            // one sequence.
            talkEventActionExecuter.ResetLog();
            Execute();
        }

        private void Execute()
        {
            // The index must lie inside the array; an empty list throws here.
            var eventData = currentEventDatas[currentEventIndex];
            switch (eventData.Category)
            {
                case EventCategory.Talk:
                    // Talk and cut-scene steps start only once the bar is on screen; if it already
                    // is, they start at once.
                    EventStartWithBarAppear(()=> 
                    {
                        talkEventProgressor.SetUp(eventData as TalkEventData);
                    });
                    break;
                case EventCategory.Move:
                    moveEventExecutor.MoveExecute(eventData as MoveEventData);
                    break;
                case EventCategory.CutScene:
                    EventStartWithBarAppear(() =>
                    {
                        cutSceneEventExecuter.CutScenePlay(eventData as CutSceneEventData);
                        // Started by method name, so renaming ReloadDisplayCoroutine breaks this
                        // call.
                        StartCoroutine("ReloadDisplayCoroutine");
                    });
                    break;
                case EventCategory.Encount:
                    // Passes the index of the following step so the sequence can continue from
                    // there after the battle; no ProgressEvent is called here.
                    encountExecutor.Encount(playerFieldData, eventData as EnemyPropParameter, currentEventDatas, currentEventIndex + 1);
                    break;
                case EventCategory.FlagChange:
                    var flagChangeEvent = eventData as FlagChangeEventData;
                    SingletonMonoBehaviour<FlagManager>.Instance.ProgressFlag(flagChangeEvent.TargetKey,flagChangeEvent.Value);
                    // Flag changes finish synchronously, so consecutive FlagChange steps run
                    // through nested ProgressEvent and Execute calls; returning skips the execute
                    // notification.
                    ProgressEvent();
                    return;
                case EventCategory.Shop:
                    shopEventExecuter.Execute(eventData as ShopEventData);
                    // Shop steps also return without raising OnExecuteEvent; the shop's end signal
                    // advances the sequence.
                    return;
            }
            // For Talk and CutScene this can fire while the bar animation is still running, before
            // the step itself begins.
            executeEventSubject.OnNext(eventData.Category);
        }

        private void ProgressEvent()
        {
            currentEventIndex++;
            // With three steps, finishing index 2 raises the index to 3, which equals the length
            // and ends the sequence.
            if(currentEventDatas.Length <= currentEventIndex)
            {
                EndEvent();
            }
            else
            {
                Execute();
            }
        }
        private void EndEvent()
        {
            if (eventBarController.IsBarAppearing)
            {
                eventBarController.Disappear(() => 
                {
                    endEventSubject.OnNext(Unit.Default);
                });
            }
            else
            {
                endEventSubject.OnNext(Unit.Default);
            }
            // Published at once, so while the bar is being hidden the log arrives before
            // OnEndEvent.
            generateLogSubject.OnNext(talkEventActionExecuter.Log);
        }

        private void EventStartWithBarAppear(System.Action eventStartAction)
        {
            if (eventBarController.IsBarAppearing)
            {
                eventStartAction.Invoke();
            }
            else
            {
                eventBarController.Appaer(eventStartAction);
            }
        }

        IEnumerator ReloadDisplayCoroutine()
        {
            // Waits for the end of the frame, so the reload comes after the cut scene was started
            // this frame.
            yield return new WaitForEndOfFrame();
            currentStageController.ReloadDisplay();
        }
    }
}
