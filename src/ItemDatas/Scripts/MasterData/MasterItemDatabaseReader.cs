/*
 * Scene component that finds master item records by base-data Id in its assigned database. With
 * duplicate Ids the first record wins, and an unknown Id makes First throw
 * InvalidOperationException.
 */
using System.Linq;
using UnityEngine;

public class MasterItemDatabaseReader : MonoBehaviour
{
    [SerializeField] private MasterItemDatabase database;

    public MasterItemData Read(int id)
    {
        return database.Datas.First(data => data.BaseData.Id == id);
    }

    public string ReadName(int id)
    {
        return Read(id).BaseData.Name;
    }

    public BattleActionSceneData SearchSceneData(int id)
    {
        // Uses the same lookup as Read but returns only the scene data.
        return database.Datas.First(data => data.BaseData.Id == id).SceneData;
    }
}
