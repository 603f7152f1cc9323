/*
 * Kinds an IEventData can report, ranging from talk and movement to shop.
 */
namespace Field.Event
{
    public enum EventCategory
    {
        Talk,
        Move,
        CutScene,
        Encount,
        FlagChange,
        Shop
    }
}
