/*
 * Looks up enemy master entries by id, returning the first match or null when none matches.
 */
using System.Linq;
using UnityEngine;

public class MasterEnemyDatabaseReader : MonoBehaviour
{
    [SerializeField]
    private MasterEnemyDatabase database;

    public MasterEnemyData SearchData(int dataId)
    {
        return database.MasterEnemyDatas.FirstOrDefault(data => data.Id == dataId);
    }
}
