/*
 * Asset that holds a prop's emission color and intensity, exposed read-only for the code that
 * applies them.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PropColorSetting", menuName = "Graphics/PropColorSetting", order = 1)]
public class PropColorSetting : ScriptableObject
{
    [SerializeField] private Color emissionColor;
    [SerializeField] private float emissionIntensity;

    public Color EmissionColor => emissionColor;
    public float EmissionIntensity => emissionIntensity;
}
