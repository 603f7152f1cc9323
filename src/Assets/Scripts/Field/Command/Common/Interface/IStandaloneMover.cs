/*
 * Lets a mover switch to another IFieldMoveState given as the next state.
 */
namespace Field
{
    public interface IStandaloneMover
    {
        void changeState(IFieldMoveState nextState);
    }
}
