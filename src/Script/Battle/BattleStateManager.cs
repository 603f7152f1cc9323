/*
 * Holds the battle state as a reactive property that starts at WaitStart; the HP death of either
 * character overrides it, and SetState lets other code switch it.
 */
using UnityEngine;
using UniRx;

public class BattleStateManager
{
    public IReadOnlyReactiveProperty<BattleState> StateProperty => state;
    private ReactiveProperty<BattleState> state = new ReactiveProperty<BattleState>();

    public BattleStateManager(CharacterSender characterSender)
    {
        state.Value = BattleState.WaitStart;

        //プレイヤーが死んだとき
        characterSender.Player.Parameter.Hp.OnDeath.Subscribe(_ =>
        {
            state.Value = BattleState.PlayerDeath;
        });
        //ターゲットが死んだとき
        characterSender.Enemy.Parameter.Hp.OnDeath.Subscribe(_ =>
        {
            // A death overwrites any current state, including SkillSelect or BattleFinish.
            state.Value = BattleState.TargetDeath;
        });
    }

    public void SetState(BattleState state)
    {
        this.state.Value = state;
    }
}
