/// <summary>
/// Builds player stats for a level starting from attack 40 and defense 10. Upgrade i adds (i%3)+1
/// attack and 3-(i%3) defense, so level 4 gives attack 46 and defense 16.
/// </summary>
public class PlayerParameterDataGenerator
{
    public static PlayerParameterData Generate(int level, SkillContainer skillContainer, int currentHp = 200)
    {
        int upgradeCount = level - 1;

        int attackParameter = 40; //最弱の素材の打撃力になるのでそれだけ継承して残り分アップ
        int defenseParameter = 10;

        for (int i = 1; i <= upgradeCount; i++)
        {
            attackParameter += i % 3 + 1;
            defenseParameter += ((i % 3) - 3) * -1;
        }

        return new PlayerParameterData(200, currentHp, attackParameter, defenseParameter, 40, 0, skillContainer.InstalledSkillIds);
    }
}
