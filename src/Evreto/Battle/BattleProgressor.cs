/*
 * Advances the battle's timers and the enemy AI each time Progress is called, but only while no
 * action is running. The gate is a flag driven by ActionExecuter's current action, which becomes
 * true exactly when that action is null.
 */
using UniRx;

using Battle.AI;



/// <summary>
/// 每フレームで時間を経過させる事前に用意されたメソッドを管理するクラス
/// </summary>
public class BattleProgressor
{
    /// <summary>
    /// Starts false; the ActionExecuter subscription below updates it on each current-action
    /// change.
    /// </summary>
    bool canProgressBattle = false;

    TimerUpdater stateEffectTimerUpdater;
    TimerUpdater actionTimerUpdater;
    TimerUpdater skillRecastTimerUpdater;

    EnemyAiProgressor enemyAiProgressor;

    public BattleProgressor(TimerUpdater stateEffectTimerUpdater, TimerUpdater actionTimerUpdater, TimerUpdater skillRecastTimerUpdater,
        ActionExecuter actionExecuter, EnemyAiProgressor enemyAiProgressor)
    {
        this.stateEffectTimerUpdater = stateEffectTimerUpdater;
        this.actionTimerUpdater = actionTimerUpdater;
        this.skillRecastTimerUpdater = skillRecastTimerUpdater;
        this.enemyAiProgressor = enemyAiProgressor;

        // A null current action means idle; any running action freezes every timer and the enemy
        // AI until it clears.
        actionExecuter.OnChangeCurrentAction.Subscribe(actionData => canProgressBattle = actionData == null);
    }

    /// <summary>
    /// 経過時間の進行
    /// </summary>
    public void Progress()
    {
        //行動中なら動かさない
        if (!canProgressBattle)
        {
            return;
        }

        //各タイマーをアップデート
        actionTimerUpdater.Update();
        stateEffectTimerUpdater.Update();
        skillRecastTimerUpdater.Update();
        enemyAiProgressor.Update();
    }
}
