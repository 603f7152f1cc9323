/*
 * Asset listing the battle scenes for one enemy: stay scenes, default parry success and failure
 * scenes, a last parry scene, default damage scenes for each side, normal attack data for each
 * side, and the player's last attack scene. Arrays and single fields are serialized for the
 * inspector and exposed read-only.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyCutSceneSetting", menuName = "BattleGraphic/EnemyCutSceneData", order = 1)]
public class EnemyBattleSceneSetting : ScriptableObject
{
    [SerializeField]
    private SingleBattleScene[] stayScenes;

    [SerializeField]
    private SingleBattleScene[] defaultParryScenes;

    [SerializeField]
    private SingleBattleScene[] defaultParryFailScenes;

    [SerializeField]
    private SingleBattleScene lastParryScene;

    [SerializeField]
    private SingleBattleScene[] playerDefaultDamageScenes;

    [SerializeField]
    private SingleBattleScene[] enemyDefaultDamageScenes;

    /// <summary>
    /// Attacks use BattleActionSceneData rather than SingleBattleScene, so each one carries its own
    /// parry and parry-fail cuts alongside its main cuts.
    /// </summary>
    [SerializeField]
    private BattleActionSceneData[] playerNormalAttackScenes;

    [SerializeField]
    private BattleActionSceneData[] enemyNormalAttackScenes;

    [SerializeField]
    private SingleBattleScene playerLastAttackScene;

    /// <summary>
    /// Arrays are exposed as IReadOnlyList, so callers can index them but cannot replace their
    /// elements.
    /// </summary>
    public IReadOnlyList<SingleBattleScene> StayScenes => stayScenes;
    public IReadOnlyList<SingleBattleScene> DefaultParryScenes => defaultParryScenes;
    public IReadOnlyList<SingleBattleScene> DefaultParryFailScenes => defaultParryFailScenes;
    public SingleBattleScene LastParryScene => lastParryScene;
    public IReadOnlyList<SingleBattleScene> PlayerDefaultDamageScenes => playerDefaultDamageScenes;
    public IReadOnlyList<SingleBattleScene> EnemyDefaultDamageScenes => enemyDefaultDamageScenes;
    public IReadOnlyList<BattleActionSceneData> PlayerNormalAttackScenes => playerNormalAttackScenes;
    public IReadOnlyList<BattleActionSceneData> EnemyNormalAttackScenes => enemyNormalAttackScenes;
    public SingleBattleScene PlayerLastAttackScene => playerLastAttackScene;
}
