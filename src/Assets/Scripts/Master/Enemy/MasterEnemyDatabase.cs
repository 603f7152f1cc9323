/*
 * ScriptableObject asset, creatable from the editor's MasterData menu, that stores the enemy
 * master entries and exposes them read-only.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "MasterEnemyDatabase", menuName = "MasterData/MastarEnemyDatabase", order = 1)]
public class MasterEnemyDatabase : ScriptableObject
{
    [SerializeField]
    private MasterEnemyData[] masterEnemyDatas;

    public IReadOnlyCollection<MasterEnemyData> MasterEnemyDatas => masterEnemyDatas;
}
