/*
 * Holds the frame and gauge sprites for one parameter type's icon.
 */
using UnityEngine;

[System.Serializable]
public class StateIconView
{
    [SerializeField] Sprite frame;
    [SerializeField] Sprite gauge;

    public Sprite Frame => frame;
    public Sprite Gauge => gauge;
}
