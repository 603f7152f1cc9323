/*
 * Stores an effect's colors as an asset: an over color, an HDR emission color and an intensity,
 * exposed read-only for effects and timeline clips.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EffectColorSetting", menuName = "Graphics/EffectColorSetting", order = 3)]
public class EffectColorSetting : ScriptableObject
{
    [SerializeField] private Color overColor;
    [SerializeField, ColorUsage(true, true)] private Color emissionColor;
    [SerializeField] private float emissionIntensity;

    public Color OverColor => overColor;
    public Color EmissionColor => emissionColor;
    public float EmissionIntensity => emissionIntensity;
}
