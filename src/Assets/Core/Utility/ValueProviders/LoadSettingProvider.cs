/// <summary>
/// Holds a static flag that the title screen sets to true for continuing from a save and to false
/// for a reset start.
/// </summary>
public class LoadSettingProvider
{
    public static bool isLoadable = true;
}
