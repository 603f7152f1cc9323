/*
 * Tints an Image by multiplying the color captured in Awake by the requested color.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageColorChanger : AbstractUiColorChanger
{
    [SerializeField]
    Image target;
    Color defaultColor;
    void Awake()
    {
        defaultColor = target.color;
    }

    public override void ColorChange(Color color)
    {
        // Multiplication is per channel, so white restores the default: (1,0.5,0,1) times
        // (0.5,0.5,0.5,1) gives (0.5,0.25,0,1).
        target.color = defaultColor * color;
    }
}
