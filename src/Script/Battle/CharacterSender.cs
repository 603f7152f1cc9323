/*
 * Builds the player and enemy entities, points each one at the other as its target, and exposes
 * them both individually and as a list.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterSender
{
    public IReadOnlyList<CharacterEntity> Characters => characters;
    public CharacterEntity Player { get; private set; }
    public CharacterEntity Enemy { get; private set; }

    private List<CharacterEntity> characters = new List<CharacterEntity>();

    public CharacterSender(ICharacterParameterData playerData,ICharacterParameterData enemyParameterData,MasterSkillDatabaseReader skillDataBaseReader)
    {
        CharacterEntity player = CharacterGenerator.Generate(playerData, skillDataBaseReader);
        CharacterEntity enemy = CharacterGenerator.Generate(enemyParameterData, skillDataBaseReader);
        player.TargetSet(enemy);
        enemy.TargetSet(player);

        // The list holds the player first and then the enemy, and the loops in BattleInitializer
        // visit them in that order.
        characters.Add(player);
        Player = player;
        characters.Add(enemy);
        Enemy = enemy;
    }
}
