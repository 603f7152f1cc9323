/*
 * Carries the list of playable assets that EventExecutor hands to the cut-scene executor when a
 * CutScene step runs.
 */
using System.Collections.Generic;
using UnityEngine.Playables;

namespace Field.Event
{
    public class CutSceneEventData : IEventData
    {
        public EventCategory Category => EventCategory.CutScene;
        public List<PlayableAsset> CutScenes { get; private set; } 

        public CutSceneEventData(List<PlayableAsset> cutScenes)
        {
            CutScenes = cutScenes;
        }
    }
}
