/*
 * Converts the player and enemy skill assets into SkillData lists once, in Awake, and answers id
 * lookups by character type. SkillData searches use the converted lists, while scene data is read
 * from the raw records.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class MasterSkillDatabaseReader : MonoBehaviour
{
    [SerializeField] private MasterSkillDatabase playerDatabase;
    [SerializeField] private MasterSkillDatabase enemyDatabase;
    private Dictionary<CharacterType, MasterSkillDatabase> databasePerType
        = new Dictionary<CharacterType, MasterSkillDatabase>();
    private Dictionary<CharacterType, List<SkillData>> skillDatasPerType
        = new Dictionary<CharacterType, List<SkillData>>();
    private bool isRead = false;

    private void Awake()
    {
        Read();
    }

    /// <summary>
    /// Dictionary.Add throws on a key that already exists, so this must run only once; it is called
    /// only from Awake.
    /// </summary>
    private void Read()
    {
        //キャラクターごとにデータベースとスキルの辞書を作る
        databasePerType.Add(CharacterType.Player, playerDatabase);
        databasePerType.Add(CharacterType.Enemy, enemyDatabase);

        foreach (CharacterType type in databasePerType.Keys)
        {
            List<SkillData> skillDatas = new List<SkillData>();

            // Each record becomes one SkillData; effects of unhandled types are dropped by
            // SkillEffectGenerator.
            foreach (var masterSkillData in databasePerType[type].MasterSkillDatas)
            {
                skillDatas.Add(ReadIndividualData(masterSkillData));
            }

            skillDatasPerType.Add(type, skillDatas);
        }

        //データの読み込みが完了した
        isRead = true;
    }

    private SkillData ReadIndividualData(MasterSkillData masterData)
    {
        var effects = SkillEffectGenerator.Generate(masterData.SkillEffectDatas);
        return new SkillData(masterData.Id, masterData.Name, masterData.RecastTime,masterData.Cost, masterData.Description, effects);
    }

    public SkillData SearchSkillData(int id,CharacterType characterType)
    {
        // Returns null when the id is absent, which CharacterGenerator relies on to skip skills; a
        // type other than Player or Enemy, or a call before Awake, throws KeyNotFoundException.
        return skillDatasPerType[characterType].FirstOrDefault(value => value.Id == id);
    }

    public BattleActionSceneData ProvideSceneData(int id,CharacterType characterType)
    {
        // Unlike the search above, First throws when the id is absent.
        return databasePerType[characterType].MasterSkillDatas.First(data => data.Id == id).SceneData;
    }
}
