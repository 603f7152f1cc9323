/*
 * When the battle state turns to TargetDeath, this code settles the battle and reports the
 * outcome. It copies the battle HP into the stored field player data, adds the enemy's exp and
 * fragments, and rolls each drop item. It builds the result text along the way, with a level-up
 * line and a fragment line added only when their conditions hold. Finally it emits the finished
 * text through OnEndExecuted.
 */
using System;
using UniRx;
using Field;


/// <summary>
/// 戦闘終了時関数
/// </summary>
public class BattleEndExectuor
{
    /// <summary>
    /// Emits one result string each time a TargetDeath state passes the filter.
    /// </summary>
    Subject<string> endExecutedSubject = new Subject<string>();
    public IObservable<string> OnEndExecuted => endExecutedSubject;

    /// <summary>
    /// コンストラクタ（キャラクターの死亡フラグを監視して発動）
    /// </summary>
    /// <param name="battleStateObserver"></param>
    /// <param name="characterSender"></param>
    /// <param name="enemyData"></param>
    public BattleEndExectuor(BattleStateManager battleStateObserver, CharacterSender characterSender, MasterEnemyData enemyData)
    {
        // Only TargetDeath passes, and each such emission runs the whole settlement once, so exp,
        // fragments and drops are granted once per emission.
        battleStateObserver.StateProperty
            .Where(state => state == BattleState.TargetDeath)
            .Subscribe(_ =>
            {
                //戦闘終了のBGM
                SingletonMonoBehaviour<BGMPlayer>.Instance.Play("BattleEnd");

                string result = "殺害完了を確認";

                // The updates go to the field-side player record, not to the battle character.
                var playerData = BeforeFieldDataProvider.data.PlayerFieldData;

                //レベルの通知用にレベルを取っておく
                var beforeLevel = playerData.Level;
                playerData.parameterData.CurrentHp = characterSender.Player.Parameter.Hp.Value;
                playerData.AddExp(enemyData.Exp);

                // The level is read again after AddExp and compared with beforeLevel; for example,
                // 3 before and 5 after appends one line with 3, the arrow sign and 5.
                var afterLevel = playerData.Level;
                //レベルが上がっているなら
                if (beforeLevel < afterLevel)
                {
                    SingletonMonoBehaviour<SoundEffectPlayer>.Instance.DefaultPlay("LevelUp");
                    result += TextPreset.InsertSpace(TextPreset.LinefeedCode, "LevelUp", beforeLevel.ToString(), TextPreset.ArrowSign, afterLevel.ToString());
                }

                // This is read before the Add at 54, so it holds the pre-battle count; with 10
                // held and an enemy worth 4, the line below shows 10 and 14.
                var fragment = playerData.FragmentContainer.Value;
                //稲田と会ったらフラグに関しての表示をする
                if (FlagUtility.IsEncountedInada)
                {
                    result += TextPreset.InsertSpace(TextPreset.LinefeedCode, TextPreset.FragmentText, fragment.ToString(), TextPreset.ArrowSign, (fragment + enemyData.Fragment).ToString());
                }

                playerData.FragmentContainer.Add(enemyData.Fragment);

                // Each drop is rolled on its own and stores one unit; a Probability of 0.25
                // succeeds when the roll is below 0.25, and 0 never does.
                foreach (var data in enemyData.DropItemDatas)
                {
                    var rand = UnityEngine.Random.value;
                    if (rand < data.Probability)
                    {
                        playerData.ItemContainer.StoreItem(new ItemInfo(data.Id, 1));
                    }
                }

                // Emitted last, so subscribers see data that already holds the exp, fragments and
                // items.
                endExecutedSubject.OnNext(result);
            });
    }
}
