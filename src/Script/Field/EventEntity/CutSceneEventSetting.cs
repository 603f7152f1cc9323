/*
 * Event asset that turns its list of playable cut scenes into cut-scene event data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

/// <summary>
/// Order 2 places this entry within the EventSetting asset menu.
/// </summary>
[CreateAssetMenu(fileName = "CutSceneEventSetting", menuName = "EventSetting / CutScene", order = 2)]
public class CutSceneEventSetting : Field.Event.AbstractNpcEventSetting
{
    [SerializeField] List<PlayableAsset> cutScenes;

    private Field.Event.CutSceneEventData data;
    public override Field.Event.IEventData EventData
    {
        get
        {
            // The data is built on first access and then reused, so list edits after that are not
            // seen.
            if (data == null)
            {
                data = new Field.Event.CutSceneEventData(cutScenes);
            }

            return data;
        }
    }
}
