/*
 * Names the menu kinds; Init is the zero value, so it is the default.
 */
namespace Field
{
    public enum MenuType
    {
        Init,
        Item,
        Skill,
        Collect,
        Application,
        Setting
    }
}
