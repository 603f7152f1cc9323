/*
 * Settings taken when a battle starts. The enemy id, the stage's post-process and render effect,
 * and the background id are copied at construction. The player parameters are kept as passed in.
 */
using UnityEngine.Rendering.PostProcessing;

namespace Field
{
    /// <summary>
    /// フィールドから戦闘へ渡す設定
    /// </summary>
    public class BattleSettingData
    {
        public PlayerParameterData PlayerParameterData { get; private set; }
        public int EnemyDataId { get; private set; }
        public PostProcessProfile PostProcessProfile { get; private set; }
        public RenderEffectSetting RenderEffectSetting { get; private set; }
        /// <summary>戦闘の背景</summary>
        public int StageTypeId { get; private set; }

        public BattleSettingData(PlayerParameterData playerParameterData, EnemyPropParameter enemy, FieldStage stage)
        {
            PlayerParameterData = playerParameterData;
            EnemyDataId = enemy.EnemyDataId;
            PostProcessProfile = stage.PostProcessProfile;
            RenderEffectSetting = stage.RenderEffectSetting;
            // The stage's BackGroundId is carried into battle under the name StageTypeId.
            StageTypeId = stage.BackGroundId;
        }
    }
}
