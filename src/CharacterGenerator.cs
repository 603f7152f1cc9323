/*
 * Turns parameter data into a CharacterEntity, looking up each skill id in the master reader under
 * the data's character type.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterGenerator
{
    public static CharacterEntity Generate(ICharacterParameterData data,MasterSkillDatabaseReader masterSkillDataBaseReader)
    {
        List<SkillEntity> skills = new List<SkillEntity>();

        //スキルを作成する
        foreach (var skillId in data.SkillIds)
        {
            SkillData skillData = masterSkillDataBaseReader.SearchSkillData(skillId,data.Type);
            //とりあえずスキルがなければ生成しない
            if (skillData != null)
            {
                // Ids with no master entry are skipped, so the entity can end up with fewer skills
                // than SkillIds lists.
                skills.Add(new SkillEntity(skillData));
            }
        }

        return new CharacterEntity(data, skills);
    }
}
