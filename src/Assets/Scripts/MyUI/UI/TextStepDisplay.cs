/*
 * Reveals text in a UI Text a visible character at a time, keeping Unity rich-text tags balanced
 * while the text is only partly shown. SetUp starts a fresh step between optional head and foot
 * text. Add appends another step after what is already shown. Skip and RemoveAll end a reveal
 * early. Each start runs ViewStop, then SetUpRichConvert, which splits the step into plain text
 * and tag lists, then the Display coroutine, which shows a tag-balanced prefix every frame.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// テキストをスキップしながら表示するクラス リッチテキスト限定
/// </summary>
public class TextStepDisplay : AbstractUiColorChanger
{
    [SerializeField]
    Text displayText;
    [SerializeField]
    float intervalOfChar = 0.1f; // 文字が表示されるまでのインターバル

    /// <summary>
    /// The total reveal time in seconds, which counts tag characters: "&lt;b&gt;ab&lt;/b&gt;" is 9
    /// characters, so at 0.1 it takes 0.9s.
    /// </summary>
    float interval;
    string headText;
    string stepText;
    string footText;
    /// <summary>
    /// Holds earlier steps that are already fully shown; Add moves the finished stepText here so it
    /// stays before the new step.
    /// </summary>
    string displayedSentence;
    Action callback;
    /// <summary>
    /// stepText with every tag removed; the reveal counts its length, not stepText's.
    /// </summary>
    string textWithoutRich;

    public void SetUp(string stepText, string headText = "", string footText = "", Action callback = null)
    {
        // SetUp also clears displayedSentence below, so steps added with Add are dropped. An empty
        // stepText gives interval 0, so Display shows the full text and fires callback at once.
        ViewStop();
        interval = intervalOfChar * stepText.Length;
        displayedSentence = "";
        this.headText = headText;
        this.stepText = stepText;
        this.footText = footText;
        this.callback = callback;

        SetUpRichConvert();
        StartCoroutine(nameof(Display));
    }

    public void Add(string sentence, Action callback = null)
    {
        // Finishes the current step, firing its callback, before its text is folded into
        // displayedSentence.
        if (!IsDisplayedSentence)
            Skip();

        displayedSentence += stepText;
        stepText = sentence;
        this.callback = callback;
        interval = intervalOfChar * stepText.Length;
        // Must come before SetUpRichConvert, which appends to textWithoutRich and expects empty
        // tag lists.
        ViewStop();
        SetUpRichConvert();
        StartCoroutine(nameof(Display));
    }
    /// <summary>
    /// SetUpで設定した全ての文字の表示を省略する
    /// </summary>
    public void Skip()
    {
        // The callback is invoked here because the coroutine being stopped would never reach its
        // own invoke.
        callback?.Invoke();
        ViewStop();
        displayText.text = AllText;
    }

    /// <summary>
    /// 表示しているテキストを除去する
    /// </summary>
    public void RemoveAll()
    {
        displayText.text = "";
        stepText = "";
        ViewStop();
    }

    void ViewStop()
    {
        // Stopping by name works only because every start passes nameof(Display) as a string.
        StopCoroutine(nameof(Display));
        textWithoutRich = "";
        richStartTags.Clear();
        richEndTags.Clear();
    }

    IEnumerator Display()
    {
        float totalTime = 0;
        while (totalTime < interval)
        {
            // Unscaled time keeps the reveal moving while timeScale is 0. For "abc" at 0.1,
            // interval is 0.3; after 0.15s, per is 0.5 and showCount is floor(3*0.5)=1.
            totalTime += Time.unscaledDeltaTime;
            var per = totalTime / interval;
            int showCount = (int)Mathf.Floor(textWithoutRich.Length * per);
            string displaySentence = headText + displayedSentence + RichConvertText(showCount) + footText;
            displayText.text = TextPreset.ReplaceAllow(displaySentence);
            yield return null;
        }

        displayText.text = AllText;
        callback?.Invoke();
    }

    /// <summary>
    /// Pairs the n-th '&lt;' with the n-th '&gt;' as one tag, and keeps each tag's index as a
    /// position in stepText. For "a&lt;b&gt;bc&lt;/b&gt;d", the starts are [1,6] and the ends
    /// [3,9], textWithoutRich becomes "abcd", the start tag is (1,"&lt;b&gt;") and the end tag is
    /// (6,"&lt;/b&gt;").
    /// </summary>
    void SetUpRichConvert()
    {
        // リッチテキストが存在しないならセットアップは要らない
        if (!stepText.Contains("<"))
        {
            textWithoutRich = stepText;
            return;
        }

        List<int> startIndexs = new List<int>();
        List<int> endIndexs = new List<int>();

        for (int i = 0; i < stepText.Length; i++)
        {
            if (stepText.Substring(i, 1) == "<") startIndexs.Add(i);
            if (stepText.Substring(i, 1) == ">") endIndexs.Add(i);
        }

        // Takes the plain text before the first tag.
        textWithoutRich += stepText.Substring(0, startIndexs[0]);
        
        // リッチテキストになっていない文字列を順番に足す
        for (int i = 0; i < startIndexs.Count - 1; i++) textWithoutRich += stepText.Substring(endIndexs[i] + 1, startIndexs[i + 1] - endIndexs[i] - 1);
        // Takes the plain text after the last tag.
        textWithoutRich += stepText.Substring(endIndexs[endIndexs.Count - 1] + 1);

        var tags = new List<RichTag>();

        for (int i = 0; i < startIndexs.Count; i++)
        {
            var start = startIndexs[i];
            var text = stepText.Substring(startIndexs[i], endIndexs[i] - startIndexs[i] + 1);
            tags.Add(new RichTag(start, text));
        }

        // A tag counts as an end tag when its text contains '/'.
        richStartTags = tags.Where(tag => !tag.IsEndTag).ToList();
        richEndTags = tags.Where(tag => tag.IsEndTag).ToList();
    }

    /// <summary>
    /// Takes the first charCount plain characters, reinserts start tags that fall inside them, and
    /// closes each opened tag. With "a&lt;b&gt;bc&lt;/b&gt;d" and charCount 2, "ab" gets
    /// "&lt;b&gt;" at 1 to make "a&lt;b&gt;b"; the end index 6 lies past length 5, so "&lt;/b&gt;"
    /// is appended, giving "a&lt;b&gt;b&lt;/b&gt;". With charCount 1 the result is just "a".
    /// </summary>
    string RichConvertText(int charCount)
    {
        // 表示させる文字数が終端以上にしないよう
        if (charCount >= textWithoutRich.Length)
            return stepText;

        string enableText = textWithoutRich.Substring(0, charCount);

        for (int i = 0; i < richStartTags.Count; i++)
        {
            var richStart = richStartTags[i];
            // A start tag goes in only once the visible text reaches its index.
            if (enableText.Length >= richStart.StartIndex + 1)
            {
                enableText = enableText.Insert(richStart.StartIndex, richStart.Text);

                // 並列して存在するリッチテキストの開始テキストを挿入できるだけ挿入する
                int count = 0;
                for (int j = i + 1; j < richStartTags.Count; j++)
                {
                    if (enableText.Length < richStartTags[j].StartIndex + 1) break;
                    // Further start tags are taken only while they begin before the i-th end tag.
                    if (richStartTags[j].StartIndex > richEndTags[i].StartIndex) break;

                    count++;
                    enableText = enableText.Insert(richStartTags[j].StartIndex, richStartTags[j].Text);
                }

                // Closes end tags i through i+count: an index inside the text gets the tag
                // inserted there, and one past the end gets it appended.
                for (int k = i; k < i + count + 1; k++)
                {
                    var richEnd = richEndTags[k];

                    if (enableText.Length < richEnd.StartIndex + 1)
                        enableText += richEnd.Text;
                    else
                        enableText = enableText.Insert(richEnd.StartIndex, richEnd.Text);
                }

                // Skips the start tags that the inner loop already inserted.
                i += count;
            }
        }

        return enableText;
    }


    List<RichTag> richStartTags = new List<RichTag>();
    List<RichTag> richEndTags = new List<RichTag>();

    /// <summary>
    /// Records one tag from stepText: the index of its '&lt;' and its full text including the
    /// brackets.
    /// </summary>
    class RichTag
    {
        public int StartIndex { get; private set; }
        public string Text { get; private set; }
        public bool IsEndTag { get { return Text.Contains("/"); } }

        public RichTag(int startIndex, string text)
        {
            StartIndex = startIndex;
            Text = text;
        }
    }


    /// <summary>
    /// 全ての文字を表示したときのテキスト
    /// </summary>
    string AllText => TextPreset.ReplaceAllow(headText + displayedSentence + stepText + footText);

    /// <summary>
    /// True once the Text shows exactly AllText, as after a finished reveal or a Skip.
    /// </summary>
    public bool IsDisplayedSentence { get { return AllText == displayText.text; } }

    public override void ColorChange(Color color)
    {
        displayText.color = color;
    }
}
