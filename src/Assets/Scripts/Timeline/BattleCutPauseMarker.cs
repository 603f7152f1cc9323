/*
 * A timeline marker that sends a notification carrying a serialized pause-state string; its
 * notification id is created on first read from the text of a random float.
 */
using System;
using System.ComponentModel;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[Serializable]
[DisplayName("Pause Marker")]
public class BattleCutPauseMarker : Marker, INotification
{
    [SerializeField]
    private string pauseState;

    private PropertyName property;

    public string PauseState => pauseState;

    public PropertyName id
    {
        get
        {
            if (property == null)
            {
                property = new PropertyName((UnityEngine.Random.Range(float.MinValue, float.MaxValue)).ToString());
            }
            return property;
        }
    }
}
