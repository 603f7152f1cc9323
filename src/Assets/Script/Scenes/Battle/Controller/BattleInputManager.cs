/*
 * Swaps the InputControll of inputReceiver to match the battle state. Initialize maps each state
 * to a controller, giving TargetDeath, PlayerDeath and ReturnField a NullInputControll so that
 * input does nothing in them. It then follows state changes.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class BattleInputManager : MonoBehaviour
{
    [SerializeField]
    private InputReceiver inputReceiver;

    private Dictionary<BattleState, InputControll> controllDic = new Dictionary<BattleState, InputControll>();

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="battleStateManager">状態遷移クラス</param>
    /// <param name="defaultControll">デフォルトコントローラー</param>
    /// <param name="skillSelectControll">スキルセレクトコントローラー</param>
    /// <param name="itemSelectControll">アイテムセレクトコントローラー</param>
    /// <param name="finishControll">戦闘終了コントローラー</param>
    public void Initialize(BattleStateManager battleStateManager, InputControll defaultControll, InputControll skillSelectControll, InputControll itemSelectControll, InputControll finishControll)
    {
        // Dictionary.Add throws on a repeated key, so Initialize can run only once per instance.
        controllDic.Add(BattleState.Default, defaultControll);
        controllDic.Add(BattleState.SkillSelect, skillSelectControll);
        controllDic.Add(BattleState.TargetDeath, new NullInputControll());
        controllDic.Add(BattleState.BattleFinish, finishControll);
        controllDic.Add(BattleState.PlayerDeath, new NullInputControll());
        controllDic.Add(BattleState.ReturnField, new NullInputControll());
        controllDic.Add(BattleState.ItemSelect, itemSelectControll);

        battleStateManager.StateProperty.Subscribe(state =>
         {
             // A state with no mapping keeps whichever controller is already active.
             if (!controllDic.ContainsKey(state)) { return; }
             inputReceiver.SetInputControll(controllDic[state]);
         });

        // Sets the default controller at once, without waiting for a state notification.
        inputReceiver.SetInputControll(defaultControll);
    }
}
