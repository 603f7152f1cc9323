/*
 * A base class for components that recolor a UI element through ColorChange.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class AbstractUiColorChanger : MonoBehaviour
{
    public abstract void ColorChange(Color color);
}
