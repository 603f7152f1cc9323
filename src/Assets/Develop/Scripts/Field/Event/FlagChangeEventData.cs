/*
 * Names a flag key and the integer value that EventExecutor passes to FlagManager.ProgressFlag
 * when a FlagChange step runs.
 */
namespace Field.Event
{
    public class FlagChangeEventData : IEventData
    {
        public EventCategory Category => EventCategory.FlagChange;
        public string TargetKey { get; private set; }
        public int Value { get; private set; }

        public FlagChangeEventData(string targetKey,int value)
        {
            TargetKey = targetKey;
            Value = value;
        }
    }
}
