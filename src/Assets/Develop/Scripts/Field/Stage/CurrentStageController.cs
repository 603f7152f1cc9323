/*
 * Shows the stage with a given id and owns the enemy props placed on it. Both TransStage and
 * RestoreStage first call Show, which destroys the old props, resets the prop ids, activates only
 * the matching stage and refreshes the flag-driven symbols. TransStage then spawns one enemy per
 * stage spawner; RestoreStage instead recreates enemies from saved parameters. Both finish by
 * tinting the scene's cells with the stage's colours.
 */
using System.Collections.Generic;
using System.Linq;
using Field.Event;
using UnityEngine;

namespace Field
{
    /// <summary>
    /// 今いるステージを表示し、その敵を配置する
    /// </summary>
    public class CurrentStageController : MonoBehaviour
    {
        [SerializeField] private FieldStage[] stages;
        [SerializeField] private EnemyPropFactory enemyPropFactory;

        /// <summary>
        /// Holds every enemy this controller created, so the next Show can destroy them.
        /// </summary>
        private List<EnemyPropController> enemyProps = new List<EnemyPropController>();

        public FieldStage currentStage { get; private set; }

        /// <summary>
        /// ステージを移り、その出現位置に敵を出す
        /// </summary>
        public void TransStage(int id)
        {
            Show(id);
            foreach (var spawner in currentStage.EnemySpawners)
            {
                enemyProps.Add(enemyPropFactory.Create(spawner));
            }
            CellColorUpdate();
        }

        /// <summary>
        /// 戦闘から戻った時に、残っていた敵と共にステージを戻す
        /// </summary>
        public void RestoreStage(int id, IEnumerable<EnemyPropParameter> enemyParameters)
        {
            Show(id);
            foreach (var parameter in enemyParameters)
            {
                enemyProps.Add(enemyPropFactory.Create(parameter));
            }
            CellColorUpdate();
        }

        /// <summary>
        /// フラグで変わる表示を更新する
        /// </summary>
        public void ReloadDisplay()
        {
            foreach (var symbol in currentStage.SymbolControllers)
            {
                symbol.Display();
            }
        }

        private void Show(int id)
        {
            foreach (var prop in enemyProps)
            {
                // Unity's Destroy takes effect at the end of the frame, but the list is cleared at
                // once, so the old props are no longer tracked.
                Destroy(prop.gameObject);
            }
            enemyProps.Clear();
            // Resetting before any Create lets the new props number from the start again.
            enemyPropFactory.PropIdReset();

            foreach (var stage in stages)
            {
                // Exactly the stages whose Id matches stay active; all others are hidden.
                stage.gameObject.SetActive(stage.Id == id);
            }
            // First throws InvalidOperationException when no stage has this id.
            currentStage = stages.First(stage => stage.Id == id);
            ReloadDisplay();
        }

        /// <summary>
        /// フィールドのセルにステージの色を乗せる
        /// </summary>
        private void CellColorUpdate()
        {
            // This runs after the stage switch, and Unity's FindObjectsOfType returns only active
            // objects, so cells on hidden stages are skipped.
            foreach (var cell in FindObjectsOfType<FieldPropCellParameter>())
            {
                cell.Initialize(currentStage.ColorSetting.PropOverColor);
            }
            foreach (var cell in FindObjectsOfType<ShadowCellParameter>())
            {
                cell.Initialize(currentStage.ColorSetting.ShadowOverColor);
            }
        }
    }
}
