/*
 * Supplies cell parameters for shadows: only the sprite and the over color vary, while emission
 * and blur values are fixed at null, white or zero. OverColor stays transparent black until
 * Initialize sets it.
 */
using UnityEngine;

public class ShadowCellParameter : MonoBehaviour,ICellParameter
{
    [SerializeField] private Sprite cellSprite;

    public Sprite CellSprite { get => cellSprite;}
    public Texture EmissionMap => null;
    public Color EmissionColor => Color.white;
    public float EmissionIntensity => 0f;
    public float BlurHorizontal => 0f;
    public float BlurIntensity => 0f;
    public Color OverColor { get; private set; }
    public float GaussianBlurIntensity => 0f;
    public float GaussianBlurOffset => 0f;

    public void Initialize(Color overColor)
    {
        OverColor = overColor;
    }

    public void ParameterReset()
    {

    }
}
