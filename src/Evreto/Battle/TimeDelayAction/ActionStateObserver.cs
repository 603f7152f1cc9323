/*
 * Tracks whose action is running and whether a parry can still be attempted. A subscription to the
 * executer's current action records the actor's type, or Invalid when no action runs, and marks
 * the parry window as already elapsed if an inserted action is present. IsTriableParry is true
 * only during a non-player action whose window is open. StartParrySuccessTime raises the success
 * flag, and FinishParrySuccessTime closes the window and lowers it.
 */
using UniRx;

public class ActionStateObserver
{
    public CharacterType CurrentActorType { get; private set; }

    bool isElapsedParrySuccessTime = false;
    public bool IsTriableParry
    {
        get
        {
            //猶予時間すぎてたらNG
            if (isElapsedParrySuccessTime)
            {
                return false;
            }

            if (CurrentActorType == CharacterType.Player)
            {
                return false;
            }

            //始まってないならパリィ不可能
            if (CurrentActorType == CharacterType.Invalid)
            {
                return false;
            }

            return true;
        }
    }

    ReactiveProperty<bool> isSucceedParry = new ReactiveProperty<bool>();
    public IReadOnlyReactiveProperty<bool> IsSucceedParry => isSucceedParry;

    public ActionStateObserver(ActionExecuter actionExecuter)
    {
        actionExecuter.OnChangeCurrentAction.Subscribe(actionData =>
        {
            //行動が存在しないなら行動中のタイプを無効化
            if (actionData == null)
            {
                CurrentActorType = CharacterType.Invalid;
                return;
            }

            CurrentActorType = actionData.Actor.Parameter.Type;
            // Each new action reopens the parry window unless an inserted action already exists.
            isElapsedParrySuccessTime = actionExecuter.GotInsertAction != null;
        });
    }

    /// <summary>
    /// パリィ成功のフラグを立てる
    /// </summary>
    public void StartParrySuccessTime()
    {
        isSucceedParry.Value = true;
    }

    /// <summary>
    /// パリィ成功時間終了
    /// </summary>
    public void FinishParrySuccessTime()
    {
        isElapsedParrySuccessTime = true;
        isSucceedParry.Value = false;
    }
}
