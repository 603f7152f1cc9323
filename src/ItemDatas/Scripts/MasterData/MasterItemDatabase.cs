/*
 * Asset holding every master item record, created from the MasterData menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName ="MasterItemDatabase" ,menuName ="MasterData/ItemDatabase")]
public class MasterItemDatabase : ScriptableObject
{
    [SerializeField] private List<MasterItemData> datas;

    public IReadOnlyList<MasterItemData> Datas => datas;
}
