/*
 * Schedules battle actions one at a time. Waiting actions form a first-in, first-out queue, and a
 * current action property marks the one in progress; null means idle, which BattleProgressor uses
 * to unpause timers. SetNextAction first resumes an action saved by InsertAction, then takes the
 * queue head, else goes idle. AddAction starts the new action right away only when idle.
 * InterruptAction replaces the current action and discards it. InsertAction parks the current
 * action to resume later. Execute runs the current action but does not advance; SetNextAction must
 * be called separately.
 */
using UniRx;
using System.Collections.Generic;
using System;



/// <summary>
/// スキルの実行者
/// </summary>
public class ActionExecuter
{
    /// <summary>
    /// First-in, first-out queue; new actions go to the end.
    /// </summary>
    List<ActionData> waitingActionDatas = new List<ActionData>();

    ReactiveProperty<ActionData> currentActionProperty = new ReactiveProperty<ActionData>();
    public IObservable<ActionData> OnChangeCurrentAction => currentActionProperty;
    public ActionData GotInsertAction { get; private set; }

    Subject<ActionData> actionInsertSubject = new Subject<ActionData>();
    public IObservable<ActionData> OnActionInsert => actionInsertSubject;

    Subject<ActionData> actionInterruptSubject = new Subject<ActionData>();
    public IObservable<ActionData> OnActionInterrupt => actionInterruptSubject;

    /// <summary>
    /// Only Player and Enemy are registered; any other CharacterType makes the lookup at 912 throw
    /// KeyNotFoundException.
    /// </summary>
    Dictionary<CharacterType, Action> SoundEffectDic = new Dictionary<CharacterType, Action>();

    public ActionExecuter()
    {
        //音の登録
        SoundEffectDic.Add(CharacterType.Player, () => SingletonMonoBehaviour<SoundEffectPlayer>.Instance.DefaultPlay("PlayerAction"));
        SoundEffectDic.Add(CharacterType.Enemy, () => SingletonMonoBehaviour<SoundEffectPlayer>.Instance.DefaultPlay("EnemyAction"));
    }

    /// <summary>
    /// 次の行動をセットする
    /// </summary>
    /// <returns></returns>
    public void SetNextAction()
    {
        //事前にセットされた行動があるならそれ
        if (GotInsertAction != null)
        {
            // A resumed action plays no action sound and does not touch the queue.
            currentActionProperty.Value = GotInsertAction;
            GotInsertAction = null;
            return;
        }

        if (waitingActionDatas.Count < 1)
        {
            // An empty queue sets the executer idle, which lets BattleProgressor advance timers
            // again.
            currentActionProperty.Value = null;
            return;
        }

        // For example, a queue of A and B makes A current and leaves B.
        currentActionProperty.Value = waitingActionDatas[0];

        SoundEffectDic[currentActionProperty.Value.Actor.Parameter.Type]();

        waitingActionDatas.RemoveAt(0);
    }

    /// <summary>
    /// 行動の追加
    /// </summary>
    /// <returns></returns>
    public void AddAction(IAction action, CharacterEntity actor)
    {
        waitingActionDatas.Add(new ActionData(action, actor));

        //実行中の行動があるなら終わってからにする
        if (currentActionProperty.Value != null)
        {
            return;
        }

        SetNextAction();
        return;
    }

    /// <summary>
    /// 現在実行しているものを破棄して行動する
    /// </summary>
    /// <param name="action"></param>
    /// <param name="actor"></param>
    public void InterruptAction(IAction action, CharacterEntity actor)
    {
        var _nowAction = new ActionData(action, actor);
        actionInterruptSubject.OnNext(_nowAction);

        // Requires a current action; that action is discarded without running, and its OnExecute
        // completes.
        currentActionProperty.Value.Discard();

        currentActionProperty.Value = _nowAction;
    }

    /// <summary>
    /// 行動を差し込む
    /// </summary>
    public void InsertAction(IAction action, CharacterEntity actor)
    {
        // Requires a current action; it is saved here and becomes current again at the next
        // SetNextAction.
        GotInsertAction = currentActionProperty.Value;
        var insertAction = new ActionData(action, actor);

        actionInsertSubject.OnNext(insertAction);

        currentActionProperty.Value.isGotInsert = true;

        currentActionProperty.Value = insertAction;
    }

    public void Execute()
    {
        // Idle means nothing runs.
        if (currentActionProperty.Value == null)
        {
            return;
        }

        currentActionProperty.Value.Execute();
    }
}
