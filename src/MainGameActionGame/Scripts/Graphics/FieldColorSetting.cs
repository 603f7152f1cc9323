/*
 * Asset that holds one over color for props and one for shadows, exposed read-only to the code
 * that applies them.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "FieldColorSetting", menuName = "Graphics/FieldColorSetting", order = 2)]
public class FieldColorSetting : ScriptableObject
{
    [SerializeField] private Color propOverColor;
    [SerializeField] private Color shadowOverColor;

    public Color PropOverColor => propOverColor;
    public Color ShadowOverColor => shadowOverColor;
}
