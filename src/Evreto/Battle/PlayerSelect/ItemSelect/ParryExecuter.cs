/// <summary>
/// Spends one action resource when a parry is possible, requiring at least 1 and IsTriableParry. A
/// failure inserts ParryFailAction, so the current action resumes afterwards. A success interrupts
/// and discards the current action in favor of ParryAction, then plays its sound.
/// </summary>
public class ParryExecuter
{
    ActionStateObserver actionStateObserver;
    ActionExecuter actionExecuter;

    //ActionResourceTimersをプレイヤーのものを参照したいので登録しておく
    CharacterEntity player;

    public ParryExecuter(ActionStateObserver actionStateObserver, ActionExecuter actionExecuter, CharacterEntity player)
    {
        this.actionStateObserver = actionStateObserver;
        this.actionExecuter = actionExecuter;
        this.player = player;
    }

    /// <summary>
    /// パリィによる次の行動の差し替えを判定する
    /// </summary>
    public void Parry()
    {
        //アクションカウントが足りないなら何も起こらない
        if (player.ActionResourceCounter.Count.Value < 1)
        {
            return;
        }

        //パリィできる状態でないなら何も起こらない
        if (!actionStateObserver.IsTriableParry)
        {
            return;
        }

        player.ActionResourceCounter.CountDown(1);

        if (!actionStateObserver.IsSucceedParry.Value)
        {
            SingletonMonoBehaviour<SoundEffectPlayer>.Instance.DefaultPlay("ParryFail", 1.5f);
            actionExecuter.InsertAction(new ParryFailAction(), player);
            return;
        }

        //先に行動を予約
        actionExecuter.InterruptAction(new ParryAction(), player);

        SingletonMonoBehaviour<SoundEffectPlayer>.Instance.DefaultPlay("ParrySuccess");
    }
}
