/*
 * Defines a movement state that is driven through a parameterless Update call.
 */
namespace Field
{
    public interface IFieldMoveState
    {
        void Update();
    }
}
