/*
 * Time.timeScale is the product of a state factor (0.1 in SkillSelect or ItemSelect, otherwise 1)
 * and a hit-slow factor (0.05 or 1). For example, a hit slow during SkillSelect gives 0.1 × 0.05 =
 * 0.005.
 */
using System.Linq;
using UnityEngine;
using UniRx;



public class BattleSpeedManager
{
    float originTimeScale = 1;
    float hitSlowRate = 1;

    BattleState[] slowStatus = new BattleState[2]
    {
        BattleState.SkillSelect,
        BattleState.ItemSelect
    };

    public BattleSpeedManager(BattleStateManager stateObserver)
    {
        stateObserver.StateProperty.Subscribe(state =>
        {
            //ステートによって遅くするか否かを判定する
            originTimeScale = slowStatus.Any(slowState => slowState == state) ? 0.1f : 1f;
            // Recomputes on every state change, so the hit-slow factor is kept.
            UpdateTimeScale();
        });
    }

    public void StartHitSlow()
    {
        hitSlowRate = 0.05f;
        UpdateTimeScale();
    }

    public void FinishHitSlow()
    {
        hitSlowRate = 1;
        UpdateTimeScale();
    }

    void UpdateTimeScale()
    {
        Time.timeScale = originTimeScale * hitSlowRate;
    }
}
