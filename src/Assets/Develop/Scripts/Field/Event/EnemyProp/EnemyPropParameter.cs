/*
 * Event data for an enemy placed on the field: its category is always Encount, and its id, enemy
 * data id and position are fixed by the constructor.
 */
using Field.Event;
using UnityEngine;

namespace Field
{
    /// <summary>
    /// フィールドに置かれた敵　触れると戦闘になる
    /// </summary>
    public class EnemyPropParameter : IEventData
    {
        public EventCategory Category => EventCategory.Encount;
        public int Id { get; private set; }
        public int EnemyDataId { get; private set; }
        public Vector3 Position { get; private set; }

        public EnemyPropParameter(int id, int enemyDataId, Vector3 position)
        {
            Id = id;
            EnemyDataId = enemyDataId;
            Position = position;
        }
    }
}
