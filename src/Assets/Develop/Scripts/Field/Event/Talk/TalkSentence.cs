/*
 * A sentence category and its text, set in the inspector and read-only to talk code.
 */
using UnityEngine;

namespace Field.Event.Talk
{
    /// <summary>
    /// 会話の一文と話し手
    /// </summary>
    [System.Serializable]
    public class TalkSentence
    {
        [SerializeField] private SentenceCategory category;
        [SerializeField, TextArea] private string text;

        public SentenceCategory Category => category;
        public string Text => text;
    }
}
