/*
 * Base for event assets; each subclass provides one IEventData through EventData.
 */
using UnityEngine;

namespace Field.Event
{
    /// <summary>
    /// NPCが持つイベント一つ分の設定
    /// </summary>
    public abstract class AbstractNpcEventSetting : ScriptableObject
    {
        public abstract IEventData EventData { get; }
    }
}
