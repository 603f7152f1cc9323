using UnityEngine;

/// <summary>
/// レンダリングエフェクトの設定
/// </summary>
[CreateAssetMenu(fileName = "RenderEffectSetting", menuName = "Graphics/RenderEffectSetting")]
public class RenderEffectSetting : ScriptableObject
{
    /// <summary>
    /// ブラーエフェクトの反復回数
    /// </summary>
    [SerializeField]
    [Range(1, 10)]
    private float iteration = 1;

    /// <summary>
    /// 拡散エフェクトの強度
    /// </summary>
    [SerializeField]
    [Range(0, 1)]
    private float intensity = 0;

    /// <summary>
    /// 拡散エフェクトのコントラスト
    /// </summary>
    [SerializeField]
    [Range(1, 40)]
    private float contrast = 1.0f;

    /// <summary>
    /// 色収差エフェクトのずれ
    /// </summary>
    [SerializeField]
    [Range(0, 0.03f)]
    private float displacement;

    /// <summary>
    /// ブラーエフェクトの反復回数
    /// </summary>
    public float Iteration => iteration;

    /// <summary>
    /// 拡散エフェクトの強度
    /// </summary>
    public float Intensity => intensity;

    /// <summary>
    /// 拡散エフェクトのコントラスト
    /// </summary>
    public float Contrast => contrast;

    /// <summary>
    /// 色収差エフェクトのずれ
    /// </summary>
    public float Displacement => displacement;
}
