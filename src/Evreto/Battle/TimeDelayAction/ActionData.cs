/*
 * A queued action paired with its actor. Execute runs the action, notifies OnExecute, then
 * discards itself. Discard completes and disposes the subject, so a discarded action's subscribers
 * also get completion without the action ever running.
 */
using System;
using UniRx;



/// <summary>
/// 実行される行動データ
/// </summary>
public class ActionData
{
    Subject<Unit> executeSubject = new Subject<Unit>();
    public IObservable<Unit> OnExecute => executeSubject;

    /// <summary>
    /// 行動
    /// </summary>
    public IAction Action { get; private set; }

    /// <summary>
    /// 行動を行う人
    /// </summary>
    public CharacterEntity Actor { get; private set; }

    /// <summary>
    /// 行動の差し込みを取っていたらそのフラグを入れる
    /// </summary>
    public bool isGotInsert = false;

    public ActionData(IAction action, CharacterEntity actor)
    {
        Action = action;
        Actor = actor;
    }

    /// <summary>
    /// 二度と実行できないようにDisposeをする
    /// </summary>
    public void Discard()
    {
        executeSubject.OnCompleted();
        executeSubject.Dispose();
    }

    /// <summary>
    /// 実行
    /// </summary>
    public void Execute()
    {
        Action.Action(Actor);
        executeSubject.OnNext(Unit.Default);
        // Discarded straight after notifying, so each ActionData notifies OnExecute at most once.
        Discard();
    }
}
