/*
 * Holds shared static color values for default, damage and heal UI tints.
 */
using UnityEngine;

public class BattleUiColorSetitng
{
    public static Color defaultColor = Color.white;
    public static Color  damageColor  = new Color(0.8679245f, 0.4426987f, 0.3807404f);
    public static Color healColor = Color.cyan;
}
