/*
 * On PlayerDeath, clears the field hand-over data and loads the Title scene one second later.
 */
using UnityEngine;
using UniRx;
using UnityEngine.SceneManagement;

public class GameOverExecuter
{
    public GameOverExecuter(BattleStateManager stateManager)
    {
        stateManager.StateProperty
            .Where(state => state == BattleState.PlayerDeath)
            .Delay(System.TimeSpan.FromSeconds(1.0))    // 勝利演出中に画面遷移するとおかしいので遷移を1秒遅らせる
            .Subscribe(state =>
        {
            // With the providers set to null, a later battle scene falls back to its inspector
            // values for player and enemy data.
            Field.BeforeFieldDataProvider.data = null;
            Field.BattleSettingDataProvider.Data = null;
            SceneManager.LoadScene("Title");
        });
    }
}
