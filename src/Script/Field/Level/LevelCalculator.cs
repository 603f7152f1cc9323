/// <summary>
/// Converts total experience to a level: each step costs 1.5× more, truncated. For example, 25 exp
/// gives level 2.
/// </summary>
public static class LevelCalculator
{
    const int initialBorderExp = 10;

    public static int Level(int total)
    {
        int level = 1;

        for (int i = initialBorderExp; total > i; total -= i, i = (int)(i * 1.5f))
        {
            level++;
        }

        return level;
    }
}
