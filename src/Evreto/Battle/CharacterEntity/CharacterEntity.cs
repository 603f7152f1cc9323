using System.Collections.Generic;
using UniRx;



/// <summary>
/// BattleCharacter
/// </summary>
public class CharacterEntity
{
    /// <summary>
    /// ターゲット
    /// </summary>
    public CharacterEntity Target { get; private set; }

    /// <summary>
    /// 行動のタイマー
    /// </summary>
    public ActionTimer ActionTimer { get; private set; }

    /// <summary>
    /// キャラクターのパラメータ
    /// </summary>
    public CharacterParameter Parameter { get; private set; }

    /// <summary>
    /// 行動回数の管理
    /// </summary>
    public ActionResourceCounter ActionResourceCounter { get; private set; }

    /// <summary>
    /// ステート等のエフェクトの管理
    /// </summary>
    public StateEffectManager StateEffectManager { get; private set; }

    /// <summary>
    /// スキル一覧
    /// </summary>
    public IReadOnlyList<SkillEntity> Skills { get; private set; }

    /// <summary>
    /// 通常行動
    /// </summary>
    public IAction DefaultAttack { get; private set; }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="data"></param>
    public CharacterEntity(ICharacterParameterData data, List<SkillEntity> skills)
    {
        // Parameter is built first because the timer below reads Parameter.Speed.
        Parameter = new CharacterParameter(data);

        StateEffectManager = new StateEffectManager();

        // StateEffectManager must exist before this, since the timer is given it.
        ActionTimer = new ActionTimer(Parameter.Speed, StateEffectManager);
        // The counter is driven by the timer's OnElapse, so the timer must be created first.
        ActionResourceCounter = new ActionResourceCounter(ActionTimer.OnElapse);

        Skills = skills;

        // Assigned before the death subscription, so any later death replaces it with NullAction.
        DefaultAttack = new NormalAttack();

        // 死亡で行動を破棄
        Parameter.Hp.OnDeath.Subscribe(_ => DefaultAttack = new NullAction());
    }

    /// <summary>
    /// Targetのセット
    /// </summary>
    /// <param name="target"></param>
    public void TargetSet(CharacterEntity target)
    {
        Target = target;
    }
}
