/*
 * Data of a talk event: its sentences in order and the collect ids the talk grants.
 */
using System.Collections.Generic;

namespace Field.Event.Talk
{
    public class TalkEventData : IEventData
    {
        public EventCategory Category => EventCategory.Talk;
        public IReadOnlyList<TalkSentence> Sentences { get; private set; }
        /// <summary>
        /// 会話で手に入る図鑑
        /// </summary>
        public IReadOnlyList<int> CollectDataIds { get; private set; }

        public TalkEventData(IReadOnlyList<TalkSentence> sentences, IReadOnlyList<int> collectDataIds)
        {
            Sentences = sentences;
            CollectDataIds = collectDataIds;
        }
    }
}
