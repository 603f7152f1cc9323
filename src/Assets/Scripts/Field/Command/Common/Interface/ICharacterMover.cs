/*
 * Exposes a mover's vertical and horizontal intensity as read-only float values.
 */
namespace Field
{
    /// <summary>キャラクターが実際に移動できる人物</summary>
    public interface ICharacterMover
    {
        float VerticalIntensity { get; }
        float HorizontalIntensity { get; }
    }
}
