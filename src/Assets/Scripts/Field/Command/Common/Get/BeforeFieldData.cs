/*
 * Snapshot taken before a battle so that FieldManager can rebuild the field afterwards: the player
 * data, the position, the stage, the enemies that are left, and the interrupted event list with
 * where to resume.
 */
using System.Collections.Generic;
using Field.Event;
using UnityEngine;

namespace Field
{
    /// <summary>
    /// 戦闘の後にフィールドを戻すためのデータ
    /// </summary>
    public class BeforeFieldData
    {
        public PlayerFieldData PlayerFieldData { get; private set; }
        public Vector3 PlayerPosition { get; private set; }
        public int StageId { get; private set; }
        public List<EnemyPropParameter> EnemyPropParameters { get; private set; }
        /// <summary>戦闘で中断したイベント</summary>
        public IEventData[] EventDatas { get; private set; }
        /// <summary>
        /// Points one past the event that started the battle. FieldManager treats index −1 as the
        /// fought enemy and resumes from this index.
        /// </summary>
        public int NextEventIndex { get; private set; }

        public BeforeFieldData(PlayerFieldData playerFieldData, int stageId, List<EnemyPropParameter> enemyPropParameters, IEventData[] eventDatas, int nextEventIndex)
        {
            PlayerFieldData = playerFieldData;
            // Copied now, so movement after construction does not change it.
            PlayerPosition = playerFieldData.Position;
            StageId = stageId;
            EnemyPropParameters = enemyPropParameters;
            EventDatas = eventDatas;
            NextEventIndex = nextEventIndex;
        }
    }
}
