/*
 * Sets a Text's color outright, replacing whatever color it had.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextColorChanger : AbstractUiColorChanger
{
    [SerializeField]
    Text target;

    public override void ColorChange(Color color)
    {
        target.color = color;
    }
}
