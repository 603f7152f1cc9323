/*
 * Event asset holding a talk's sentences and the data ids it collects.
 */
using Field.Event.Talk;
using UnityEngine;

[CreateAssetMenu(fileName = "TalkEventSetting", menuName = "EventSetting / Talk", order = 0)]
public class TalkEventSetting : Field.Event.AbstractNpcEventSetting
{
    [SerializeField] TalkSentence[] sentences;
    /// <summary>
    /// Defaults to an empty array, so a talk that collects nothing passes no null.
    /// </summary>
    [SerializeField] int[] collectDataIds = new int[0];

    private TalkEventData data;
    public override Field.Event.IEventData EventData
    {
        get
        {
            // The data is built on first access and reused after that; later field changes are not
            // seen.
            if (data == null)
            {
                data = new TalkEventData(sentences, collectDataIds);
            }

            return data;
        }
    }
}
