/*
 * Holds the collectable master data as an asset, which can be created from the editor's MasterData
 * menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "MasterCollectDatabase", menuName = "MasterData/CollectDataBase")]
public class MasterCollectDatabase : ScriptableObject
{
    [SerializeField]
    MasterCollectData[] datas = default;

    /// <summary>
    /// Callers see the array as a read-only list.
    /// </summary>
    public IReadOnlyList<MasterCollectData> Datas => datas;
}
