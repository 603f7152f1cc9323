/*
 * Starts a battle from a field event: it stores the battle setup and a snapshot of the field,
 * including the event list and the step to resume at, in static providers, pauses time and
 * switches to the Battle scene.
 */
using UnityEngine;

namespace Field.Event
{
    public class EncountExecutor : MonoBehaviour
    {
        [SerializeField]
        private CurrentStageController currentStageController;

        [SerializeField]
        private EnemyPropFactory enemyPropFactory;

        private SceneTranser sceneTranser;

        private void Start()
        {
            // Encount uses this transition, so it relies on Start having run.
            sceneTranser = new SceneTranser("Battle");
        }

        public void Encount(PlayerFieldData playerFieldData,EnemyPropParameter enemy,IEventData[] eventDatas,int currentEventIndex)
        {
            BattleSettingDataProvider.Data = new BattleSettingData(playerFieldData.parameterData, enemy, currentStageController.currentStage);
            BeforeFieldDataProvider.data = new BeforeFieldData(playerFieldData, currentStageController.currentStage.Id,enemyPropFactory.PropParameters,eventDatas, currentEventIndex);
            Time.timeScale = 0;
            sceneTranser.Trans();
        }
    }
}
