/*
 * Inspector data for one field stage, exposed read-only. CurrentStageController matches stages by
 * Id, activates their symbols and creates enemies from their spawners. BattleSettingData copies
 * the post-process profile, the render effect setting and BackGroundId, which it passes on as
 * StageTypeId.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace Field
{
    /// <summary>
    /// フィールドのステージ一つ分
    /// </summary>
    public class FieldStage : MonoBehaviour
    {
        [SerializeField] private int id;
        /// <summary>戦闘の背景</summary>
        [SerializeField] private int backGroundId;
        [SerializeField] private FieldColorSetting colorSetting;
        [SerializeField] private RenderEffectSetting renderEffectSetting;
        [SerializeField] private PostProcessProfile postProcessProfile;
        [SerializeField] private EnemySpawner[] enemySpawners;
        [SerializeField] private SymbolController[] symbolControllers;

        public int Id => id;
        public int BackGroundId => backGroundId;
        public FieldColorSetting ColorSetting => colorSetting;
        public RenderEffectSetting RenderEffectSetting => renderEffectSetting;
        public PostProcessProfile PostProcessProfile => postProcessProfile;
        /// <summary>
        /// The arrays are exposed as IReadOnlyList, so callers can read and iterate them but cannot
        /// add to them or replace them.
        /// </summary>
        public IReadOnlyList<EnemySpawner> EnemySpawners => enemySpawners;
        public IReadOnlyList<SymbolController> SymbolControllers => symbolControllers;
    }
}
