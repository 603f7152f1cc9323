/*
 * Drives a blur material from inspector fields, running in edit mode too. Update compares the mask
 * mode, blur intensity, mask radius and center offset with their last applied copies. It writes
 * only the values that differ to the renderer's shared material, comparing floats with
 * Mathf.Approximately. The mask mode becomes a shader keyword named after the enum value.
 */
using UnityEngine;

[ExecuteAlways]
public class GaussianEffectController : MonoBehaviour
{
    [SerializeField] private Renderer rend;
    [SerializeField] private MaskMode currentMaskMode;

    /// <summary>
    /// Starting at Invalid forces the first Update to apply the serialized mode; an unset field is
    /// Mapping_Texture, the value 0.
    /// </summary>
    private MaskMode beforeMaskMode = MaskMode.Invalid;

    [SerializeField, Range(1.0f, 100.0f)] private float blurIntensity = 1.0f;
    [SerializeField] private Vector2 blurCenterOffset = new Vector2(0.5f, 0.5f);
    [SerializeField, Range(-0.5f, 1.0f)] private float maskRadius = -0.5f;

    /// <summary>
    /// These copies start at zero, so the defaults (intensity 1, radius -0.5, offset 0.5,0.5) all
    /// differ from them and are written on the first Update.
    /// </summary>
    private float beforeBlurIntensity;
    private Vector2 beforeBlurCenterOffset;
    private float beforeMaskRadius;

    void Awake()
    {

    }

    void Update()
    {
        if (beforeMaskMode != currentMaskMode)
        {
            ChangeMaskMode();
            beforeMaskMode = currentMaskMode;
        }


        if (!Mathf.Approximately(beforeBlurIntensity, blurIntensity))
        {
            rend.sharedMaterial.SetFloat("_Blur", blurIntensity);
            beforeBlurIntensity = blurIntensity;
        }

        if (!Mathf.Approximately(maskRadius, beforeMaskRadius))
        {
            rend.sharedMaterial.SetFloat("_MaskRadius", maskRadius);
            beforeMaskRadius = maskRadius;
        }

        if (blurCenterOffset != beforeBlurCenterOffset)
        {
            rend.sharedMaterial.SetVector("_BlurCenterOffset", blurCenterOffset);
            beforeBlurCenterOffset = blurCenterOffset;
        }
    }

    private void ChangeMaskMode()
    {
        // All names are disabled first, so at most one mask keyword remains on, and Invalid leaves
        // none.
        foreach (var modeType in System.Enum.GetValues(typeof(MaskMode)))
        {
            rend.sharedMaterial.DisableKeyword(modeType.ToString());
        }

        if (currentMaskMode == MaskMode.Invalid)
        {
            return;
        }
        rend.sharedMaterial.EnableKeyword(currentMaskMode.ToString());
    }

    public void ResetParameter()
    {
        // Each default is written to the field, the material and its before copy together, so
        // after the component is enabled again, Update sees no difference until a field is edited.
        currentMaskMode = MaskMode.Invalid;
        beforeMaskMode = currentMaskMode;
        ChangeMaskMode();

        blurIntensity = 1;
        rend.sharedMaterial.SetFloat("_Blur", 1);
        beforeBlurIntensity = 1;

        maskRadius = -0.5f;
        rend.sharedMaterial.SetFloat("_MaskRadius", -0.5f);
        beforeMaskRadius = -0.5f;

        blurCenterOffset = new Vector2(0.5f, 0.5f);
        rend.sharedMaterial.SetVector("_BlurCenterOffset", blurCenterOffset);
        beforeBlurCenterOffset = blurCenterOffset;

        rend.enabled = false;
        // Disabling the component stops Update, so the reset values stay put until something
        // enables it.
        enabled = false;
    }

    private enum MaskMode
    {
        Mapping_Texture,
        Mapping_Calcuration_Radial,
        Mapping_Calcuration_Linear,
        Invalid
    }
}
