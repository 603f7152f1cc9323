/*
 * Asset that holds the master skill records for one side; the reader takes one such asset for
 * players and one for enemies.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "MasterSkillDatabase", menuName = "MasterData/MastarSkillDatabase", order = 0)]
public class MasterSkillDatabase : ScriptableObject
{
    [SerializeField] private List<MasterSkillData> masterSkillDatas;

    public List<MasterSkillData> MasterSkillDatas => masterSkillDatas;

}

[System.Serializable]
public class hoge{
    public int intValue;
    public string stringValue;
}
