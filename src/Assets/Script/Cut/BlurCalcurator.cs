/*
 * Blurs a sprite's texture and an emission map on the GPU while the game runs, and hands the
 * results to a renderer's material. Awake calls Init, which allocates four half-size render
 * textures and computes normalized kernel weights. On each Inspector change during play,
 * OnValidate recomputes the weights and reruns ExecuteBlur. ExecuteBlur ping-pongs the sprite
 * between rt1 and rt2, a horizontal pass then a vertical one, and sends the emission map through
 * rt3 and rt4. OnDestroy releases the textures only if Init completed.
 */
using UnityEngine;

public class BlurCalcurator : MonoBehaviour
{
    /// <summary>
    /// デフォルトセル
    /// </summary>
    [SerializeField]
    private Sprite cell;

    /// <summary>
    /// 発光マップ
    /// </summary>
    [SerializeField]
    private Texture emissionMap;

    /// <summary>
    /// マテリアル
    /// </summary>
    [SerializeField]
    private Material blurMaterial;

    /// <summary>
    /// レンダラー
    /// </summary>
    [SerializeField]
    private Renderer rend;

    /// <summary>
    /// オフセット
    /// </summary>
    [SerializeField]
    [Range(1,10)]
    private float offset = 1;

    /// <summary>
    /// Spread of the Gaussian kernel; UpdateWeights squares it, so doubling it widens the blur
    /// noticeably.
    /// </summary>
    [SerializeField]
    [Range(1,1000)]
    private float blurIntensity = 100;
    
    /// <summary>
    /// 単色テクスチャ
    /// </summary>
    private RenderTexture rt1;

    /// <summary>
    /// 単色テクスチャ２
    /// </summary>
    private RenderTexture rt2;

    /// <summary>
    /// 発光マップテクスチャ
    /// </summary>
    private RenderTexture rt3;

    /// <summary>
    /// 発光マップテクスチャ２
    /// </summary>
    private RenderTexture rt4;

    /// <summary>
    /// 重み
    /// </summary>
    private float[] weights = new float[10];

    /// <summary>
    /// 初期化済みか
    /// </summary>
    private bool isInitialized;

    private void Awake()
    {
        Init();
    }

    private void OnValidate()
    {
        // Skipped in edit mode, where Awake has not allocated the render textures.
        if (!Application.isPlaying) return;
        
        // Editor上で適用されたBlurIntensityを計算に反映させる
        UpdateWeights();

        // リアルタイムでブラーをかける
        ExecuteBlur();
    }
    
    /// <summary>
    /// ブラーをかける
    /// </summary>
    private void ExecuteBlur()
    { 
        if (!isInitialized)
        {
            Init();
        }
        Graphics.Blit(cell.texture, rt1);

        blurMaterial.SetFloatArray("_Weights", weights);

        // One offset unit is one texel of the half-size target. A 1024-wide sprite gives a
        // 512-wide rt1, so offset 1 becomes 1/512 in UV.
        float uOffset = offset / rt1.width;
        float vOffset = offset / rt1.height;

        // 横軸
        blurMaterial.SetVector("_Offsets", new Vector4(uOffset, 0, 0, 0));
        Graphics.Blit(rt1, rt2, blurMaterial);

        // 縦軸
        blurMaterial.SetVector("_Offsets", new Vector4(0, vOffset, 0, 0));
        // The vertical pass writes back into rt1, so rt1 holds the fully blurred sprite that is
        // bound next.
        Graphics.Blit(rt2, rt1, blurMaterial);
        
        rend.material.mainTexture = rt1;
        
        Graphics.Blit(emissionMap, rt3, blurMaterial);

        // 横軸
        blurMaterial.SetVector("_Offsets", new Vector4(uOffset, 0, 0, 0));
        Graphics.Blit(rt3, rt4, blurMaterial);
        
        rend.material.SetTexture("_EmissionMap", rt4);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void Init()
    {
        if (isInitialized) return;
        
        // Without a sprite nothing is allocated and isInitialized stays false. ExecuteBlur then
        // retries Init, and OnDestroy releases nothing.
        if (cell == null) return;
        
        Texture2D texture = cell.texture;

        rt1 = new RenderTexture(texture.width / 2, texture.height / 2, 0);
        rt2 = new RenderTexture(texture.width / 2, texture.height / 2, 0);
        rt3 = new RenderTexture(texture.width / 2, texture.height / 2, 0);
        rt4 = new RenderTexture(texture.width / 2, texture.height / 2, 0);
        
        UpdateWeights();
        isInitialized = true;
    }

    private void OnDestroy()
    {
        if (!isInitialized) return;

        rt1.Release();
        rt2.Release();
        rt3.Release();
        rt4.Release();
    }

    /// <summary>
    /// 重みの更新
    /// </summary>
    private void UpdateWeights()
    {
        float sum = 0;
        // For blurIntensity 100 this is 100*100*0.001 = 10, so taps at x = 0, 2, 4 get raw weights
        // 1, exp(-0.2)≈0.82 and exp(-0.8)≈0.45.
        float dispersion = blurIntensity * blurIntensity * 0.001f;

        for (int i = 0; i < weights.Length; i++)
        {
            float x = i * 2;
            float w = Mathf.Exp(-0.5f * (x * x) / dispersion);

            weights[i] = w;

            // Every tap except the centre is sampled on both sides, so it counts twice. For
            // intensity 100 the sum is about 1 + 2*1.48 ≈ 3.96, giving weights[0] ≈ 0.25 after
            // normalizing.
            if (i > 0) w *= 2;
            sum += w;
        }
        
        for (int i = 0; i < weights.Length; i++)
        {
            weights[i] /= sum;
        }
    }
}
