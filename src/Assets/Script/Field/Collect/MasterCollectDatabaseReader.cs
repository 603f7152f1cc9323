/*
 * Looks up a collectable entry in the assigned database by id.
 */
using System.Linq;
using UnityEngine;

public class MasterCollectDatabaseReader : MonoBehaviour
{
    [SerializeField]
    private MasterCollectDatabase database;

    /// <summary>
    /// Returns null when no entry has a matching id.
    /// </summary>
    public MasterCollectData Data(int id)
            => database.Datas.FirstOrDefault(data => data.Id == id);
}
