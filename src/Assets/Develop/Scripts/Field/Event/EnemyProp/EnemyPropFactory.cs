/*
 * Instantiates enemy prop prefabs and records each prop's parameter in PropParameters so the
 * spawned props can be read back. Props spawned from an EnemySpawner get sequential ids from a
 * counter. The overload that takes an existing parameter keeps that parameter's id and leaves the
 * counter unchanged. PropIdReset clears both the counter and the record.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Field.Event
{
    public class EnemyPropFactory : MonoBehaviour
    {
        [SerializeField]
        private EnemyPropController prefab;

        private int usedPropId = 0;

        public List<EnemyPropParameter> PropParameters { get; private set; } = new List<EnemyPropParameter>();

        public EnemyPropController Create(EnemySpawner spawner)
        {
            var prop = Instantiate(prefab);
            // Example: after PropIdReset, three spawner-based creations get ids 0, 1 and 2.
            var parameter = new EnemyPropParameter(usedPropId, spawner.TargetEnemyId, spawner.SpawnPos);
            usedPropId++;
            PropParameters.Add(parameter);
            prop.Initialize(parameter);
            return prop;
        }

        public EnemyPropController Create(EnemyPropParameter parameter)
        {
            var prop = Instantiate(prefab);
            PropParameters.Add(parameter);
            prop.Initialize(parameter);
            return prop;
        }

        public void PropIdReset() 
        {
            usedPropId = 0;
            PropParameters.Clear();
        }
    }
}
