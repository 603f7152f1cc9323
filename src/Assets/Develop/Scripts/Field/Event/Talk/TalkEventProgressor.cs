/*
 * Shows a talk one sentence at a time: SetUp opens the window and starts the first sentence, and
 * each Progress either completes the sentence on screen or moves to the next. After the last
 * sentence it clears and hides the window, hands the talk to TalkEventActionExecuter and raises
 * OnTalkEnd. isDisplayedSentence is set false when a sentence starts and true by the display's
 * callback, and it decides what Progress does.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Field.Event.Talk
{
    /// <summary>
    /// 会話を一文ずつ表示する
    /// </summary>
    public class TalkEventProgressor : MonoBehaviour
    {
        [SerializeField] private TextStepDisplay display;
        [SerializeField] private Text speakerText;
        [SerializeField] private GameObject talkWindow;
        [SerializeField] private TalkEventActionExecuter actionExecuter;

        /// <summary>
        /// Null outside a talk, which makes Progress do nothing.
        /// </summary>
        private TalkEventData data;
        private int sentenceIndex;
        private bool isDisplayedSentence;

        private Subject<Unit> talkEndSubject = new Subject<Unit>();
        public IObservable<Unit> OnTalkEnd => talkEndSubject;

        public void SetUp(TalkEventData data)
        {
            // Sentences must hold at least one entry, since Display reads index 0 at once.
            this.data = data;
            sentenceIndex = 0;
            talkWindow.SetActive(true);
            Display();
        }

        /// <summary>
        /// 表示中なら全文を出し、出し終えていれば次の文へ
        /// </summary>
        public void Progress()
        {
            // 会話が始まる前(イベントバーの出現中)は何もしない
            if (data == null) return;
            if (!isDisplayedSentence)
            {
                display.Skip();
                return;
            }
            // The decision sound plays only when moving on, not when completing a sentence.
            SystemSoundUtility.Decision();
            sentenceIndex++;
            if (sentenceIndex < data.Sentences.Count)
            {
                Display();
                return;
            }
            display.RemoveAll();
            speakerText.text = "";
            talkWindow.SetActive(false);
            // data is cleared before the reward and OnTalkEnd, so a subscriber that starts a new
            // talk through SetUp keeps its new data.
            var endedData = data;
            data = null;
            actionExecuter.Execute(endedData);
            talkEndSubject.OnNext(Unit.Default);
        }

        private void Display()
        {
            var sentence = data.Sentences[sentenceIndex];
            speakerText.text = SpeakerName(sentence.Category);
            isDisplayedSentence = false;
            // The callback marks the sentence as fully shown.
            display.SetUp(sentence.Text, "", "", () => isDisplayedSentence = true);
        }

        private string SpeakerName(SentenceCategory category)
        {
            switch (category)
            {
                // Player talk and self-talk both show the player's name; any other category shows
                // no name.
                case SentenceCategory.PlayerTalking:
                case SentenceCategory.MySelfTalking:
                    return TextPreset.PlayerNameText;
                case SentenceCategory.InadaTalking:
                    return TextPreset.InadaName;
                default:
                    return "";
            }
        }
    }
}
