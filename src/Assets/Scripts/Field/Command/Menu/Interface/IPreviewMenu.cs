/*
 * Menu contract with a single parameterless Preview method that returns nothing.
 */
namespace Menu
{
    public interface IPreviewMenu
    {
        void Preview();
    }
}
