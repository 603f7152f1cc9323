/*
 * Sorts sentences into four categories, with MySelfTalking as the zero value.
 */
namespace Field
{
    public enum SentenceCategory
    {
        MySelfTalking,
        PlayerTalking,
        Event,
        InadaTalking,
    }
}
