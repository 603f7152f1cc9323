/*
 * Keeps a cell renderer's material in step with the ICutParameter component on the same
 * GameObject, in edit mode as well as play mode. Awake gives the renderer a fresh material from
 * the shader, fetches the parameter, allocates landscape and portrait render-texture pairs, and
 * records the sorting order. Each Update compares parameters with values cached from earlier
 * frames and writes only changed ones to the material. It refreshes the Gaussian weights when
 * intensity or offset changed. SetTexture then either blurs the sprite and emission map into the
 * buffers or binds them directly. LateUpdate rescales the transform from XScale and the sprite's
 * aspect ratio, and CellParameterReset restores parameters, transform and sorting order.
 */
using UnityEngine;

/// <summary>
/// セルのパラメータを設定し、画像セットを行うクラス
/// </summary>
[ExecuteAlways]
public class CellParameterProvider : MonoBehaviour
{
    /// <summary>
    /// Mesh設定済みRenderer
    /// </summary>
    [SerializeField]
    private Renderer rend;

    /// <summary>
    /// シェーダー
    /// </summary>
    [SerializeField]
    private Shader shader;

    /// <summary>
    /// パラメータ設定
    /// </summary>
    private ICutParameter parameter;

    /// <summary>
    /// 1フレーム前のメインカラー
    /// </summary>
    private Sprite beforeCellSprite;

    /// <summary>
    /// 1フレーム前の発光マップ
    /// </summary>
    private Texture beforeEmissionMap;

    /// <summary>
    /// 1フレーム前の発光カラー
    /// </summary>
    private Color beforeEmissionColor;

    /// <summary>
    /// 1フレーム前の発光の強さ
    /// </summary>
    private float beforeEmissionIntensity;

    /// <summary>
    /// 1フレーム前の水平方向の合成度合
    /// </summary>
    private float beforeBlurHorizontal;

    /// <summary>
    /// 1フレーム前のブラー強度
    /// </summary>
    private float beforeBlurIntensity;

    /// <summary>
    /// 1フレーム前のオーバーカラー
    /// </summary>
    private Color beforeOverColor;

    /// <summary>
    /// 1frame前のガウシアンブラーのピクセル間隔
    /// </summary>
    private float beforeGaussianBlurOffset;

    /// <summary>
    /// 1frame前のガウシアンブラーのぼかし度合
    /// </summary>
    private float beforeGaussianBlurIntensity;
    
    /// <summary>
    /// ガウシアンブラーで使用するマテリアル
    /// </summary>
    [SerializeField]
    private Material gaussianBlurMaterial;
    
    /// <summary>
    /// 横長画像バッファ
    /// </summary>
    private RenderTexture mainTextureBuffer1;
    
    /// <summary>
    /// Second half of the landscape ping-pong pair: the horizontal pass writes here and the
    /// vertical pass reads it back into buffer1.
    /// </summary>
    private RenderTexture mainTextureBuffer2;

    /// <summary>
    /// Emission-map counterpart of mainTextureBuffer1; it ends up holding the blurred emission map
    /// in the landscape case.
    /// </summary>
    private RenderTexture emissionMapBuffer1;

    private RenderTexture emissionMapBuffer2;

    
    /// <summary>
    /// 縦長画像バッファ
    /// </summary>
    private RenderTexture portraitMainTextureBuffer1;
        
    /// <summary>
    /// Portrait buffers are a full textureHeight tall, 1024x1500, against 1024x750 for landscape.
    /// </summary>
    private RenderTexture portraitMainTextureBuffer2;
    
    private RenderTexture portraitEmissionMapBuffer1;

    private RenderTexture portraitEmissionMapBuffer2;

    /// <summary>
    /// 各ガウシアンブラーの重み
    /// </summary>
    private float[] weights = new float[10];
    
    /// <summary>
    /// 初期化が完了しているか
    /// </summary>
    private bool isInitialized;

    /// <summary>
    /// 前回縦長画像だったか
    /// </summary>
    private bool wasPortrait;

    /// <summary>
    /// Texture横幅
    /// </summary>
    private int textureWidth = 2048;
        
    /// <summary>
    /// Texture縦幅
    /// </summary>
    private int textureHeight = 1500;

    /// <summary>
    /// ガウシアンブラーの演算が可能か
    /// </summary>
    private bool IsExecutableGaussianBlur
    {
        get 
        {
            // A zero intensity would give UpdateWeights a zero dispersion, so the blur passes are
            // skipped in that case.
            if (Mathf.Approximately(0, parameter.GaussianBlurIntensity))
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// ガウシアンブラーパラメーターが変更されているか
    /// </summary>
    private bool IsChangedBlurGaussianParameter
    {
        get
        {
            // Compares against the values cached at the end of UpdateWeights; any change forces
            // the weights to be recomputed and uploaded again.
            if (!Mathf.Approximately(beforeGaussianBlurIntensity, parameter.GaussianBlurIntensity)) return true;
            if (!Mathf.Approximately(beforeGaussianBlurOffset, parameter.GaussianBlurOffset)) return true;

            return false;
        }
    }

    /// <summary>
    /// 前回の横軸スケール
    /// </summary>
    private float beforeXScale;

    /// <summary>
    /// 初期レイヤー順
    /// </summary>
    private int initialOrderInLayer;
    
    
    private void Awake()
    {
        // マテリアルインスタンスを生成
        rend.material = new Material(shader);
        // Init returns early without this component, so it must be fetched first.
        parameter = GetComponent<ICutParameter>();

        Init();

        // Starts at five samples; Update switches between 1 and 5 only when BlurIntensity changes.
        rend.sharedMaterial.SetInt("_SampleCount", 5);

        // Kept so CellParameterReset can put the renderer back in its original sorting order.
        initialOrderInLayer = rend.sortingOrder;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void Init()
    {
        if (isInitialized) return;
        // Leaving isInitialized false lets Update retry Init every frame until the parameter
        // exists.
        if (parameter == null) return;
        
        // Half of 2048x1500, i.e. 1024x750.
        mainTextureBuffer1 = new RenderTexture(textureWidth / 2, textureHeight / 2, 0);
        mainTextureBuffer2 = new RenderTexture(textureWidth / 2, textureHeight / 2, 0);
        emissionMapBuffer1 = new RenderTexture(textureWidth / 2, textureHeight / 2, 0);
        emissionMapBuffer2 = new RenderTexture(textureWidth / 2, textureHeight / 2, 0);

        portraitMainTextureBuffer1 = new RenderTexture(textureWidth / 2, textureHeight, 0);
        portraitMainTextureBuffer2 = new RenderTexture(textureWidth / 2, textureHeight, 0);
        portraitEmissionMapBuffer1 = new RenderTexture(textureWidth / 2, textureHeight, 0);
        portraitEmissionMapBuffer2 = new RenderTexture(textureWidth / 2, textureHeight, 0);
        
        isInitialized = true;
    }

    private void Update()
    {
        if (!isInitialized)
        {
            Init();
        }

        if (parameter == null)
        {
            // Init ran just above, before this fetch, so a component found here gets its buffers
            // one frame later.
            parameter = GetComponent<ICutParameter>();
        }

        // 発光色に変更があった場合、Materialのパラメーターに更新を反映する
        if (beforeEmissionColor != parameter.EmissionColor)
        {
            // Cached values start at defaults (black, zero, null), so the first Update pushes any
            // non-default parameter to the material.
            rend.sharedMaterial.SetColor("_EmissionColor", parameter.EmissionColor);
            beforeEmissionColor = parameter.EmissionColor;
        }

        // 発光の強さに変更があった場合、Materialのパラメーターに更新を反映する
        if (beforeEmissionIntensity != parameter.EmissionIntensity)
        {
            rend.sharedMaterial.SetFloat("_EmissionIntensity", parameter.EmissionIntensity);
            beforeEmissionIntensity = parameter.EmissionIntensity;
        }

        // 水平方向の合成パラメータに変更があった場合、Materialのパラメーターに更新を反映する
        if (beforeBlurHorizontal != parameter.BlurHorizontal)
        {
            rend.sharedMaterial.SetFloat("_HorizontalIntensity", parameter.BlurHorizontal);
            beforeBlurHorizontal = parameter.BlurHorizontal;
        }

        // ブラー強度に変更があった場合、Materialのパラメーターに更新を反映する
        if (beforeBlurIntensity != parameter.BlurIntensity)
        {
            rend.sharedMaterial.SetFloat("_BlurIntensity", parameter.BlurIntensity);

            // ブラー強度が0の場合は、サンプリング回数を1にして内部の演算を省略
            if (Mathf.Approximately(parameter.BlurIntensity, 0))
            {
                rend.sharedMaterial.SetInt("_SampleCount", 1);
            }
            else
            {
                rend.sharedMaterial.SetInt("_SampleCount", 5);
            }

            beforeBlurIntensity = parameter.BlurIntensity;
        }

        // オーバーカラー
        if (beforeOverColor != parameter.OverColor)
        {
            rend.sharedMaterial.color = parameter.OverColor;
            beforeOverColor = parameter.OverColor;
        }

        // Called every frame, but it returns at once unless the Gaussian intensity or offset
        // changed.
        UpdateWeights();

        SetTexture();
    }

    private void LateUpdate()
    {
        if (parameter == null)
        {
            parameter = GetComponent<ICutParameter>();
        }
        
        // 横軸の拡大率が変更されている場合は拡大率を更新する
        if (!Mathf.Approximately(beforeXScale, parameter.XScale))
        {
            SetScale();
        }
    }
    
    /// <summary>
    /// 拡大率の変更
    /// </summary>
    private void SetScale()
    {
        // Without a sprite there is no aspect ratio, so the current scale is kept.
        if (parameter.CellSprite == null) return;

        float xScale = parameter.XScale;
        
        // 絵柄画像の比率から拡大するサイズを算出
        float rate = (float)parameter.CellSprite.texture.height / parameter.CellSprite.texture.width;
        // XScale 21 with a 2048x1500 texture gives rate ≈ 0.732 and yScale ≈ 15.4, which keeps the
        // image's proportions.
        float yScale = xScale * rate;

        transform.localScale = new Vector3(xScale, yScale, 1);
    }

    /// <summary>
    /// 絵柄画像のセット
    /// </summary>
    private void SetTexture() 
    {
        // Taking the cached sprite and swapping in the new one on change leaves sprite equal to
        // parameter.CellSprite either way.
        Sprite sprite = beforeCellSprite;

        // メインの絵柄画像に変更があった場合、MaterialParameterに更新を反映する
        if (beforeCellSprite != parameter.CellSprite)
        {
            sprite = parameter.CellSprite;
            beforeCellSprite = parameter.CellSprite;
        }

        Texture emissionMap = beforeEmissionMap;

        // 発光マップに変更があった場合、MaterialParameterに更新を反映する
        if (beforeEmissionMap != parameter.EmissionMap)
        {
            emissionMap = parameter.EmissionMap;
            beforeEmissionMap = parameter.EmissionMap;
        }

        // The blur needs a non-zero intensity, a sprite, and a texture at most 4096 wide (twice
        // textureWidth). Otherwise the textures are bound unblurred.
        if (IsExecutableGaussianBlur && sprite != null && sprite.texture.width <= textureWidth * 2)
        {
            // IsPortrait selects the taller buffers; Blit rescales the source to whichever size is
            // chosen.
            RenderTexture mainTextureBuffer1 = parameter.IsPortrait ? 
                this.portraitMainTextureBuffer1 : this.mainTextureBuffer1;
            RenderTexture mainTextureBuffer2 = parameter.IsPortrait ? this.portraitMainTextureBuffer2 : this.mainTextureBuffer2;
            RenderTexture emissionMapBuffer1 = parameter.IsPortrait ? this.portraitEmissionMapBuffer1 : this.emissionMapBuffer1;
            RenderTexture emissionMapBuffer2 = parameter.IsPortrait ? this.portraitEmissionMapBuffer2 : this.emissionMapBuffer2;
            
            // Re-enabled here because the unblurred path hides the renderer when there is no
            // sprite.
            rend.enabled = true;

            // 先にセット

            Graphics.Blit(sprite.texture, mainTextureBuffer1);
            Graphics.Blit(emissionMap, emissionMapBuffer1);

            // Offsets are in UV units. GaussianBlurOffset 1 on a 1024-wide buffer gives 1/1024,
            // one texel; vOffset is 1/750 or 1/1500 depending on orientation.
            float uOffset = parameter.GaussianBlurOffset / mainTextureBuffer1.width;
            float vOffset = parameter.GaussianBlurOffset / mainTextureBuffer1.height;

            // 横軸
            gaussianBlurMaterial.SetVector("_Offsets", new Vector4(uOffset, 0, 0, 0));
            // Both images use the horizontal offset, so both Blits must run before _Offsets is
            // switched to vertical.
            Graphics.Blit(mainTextureBuffer1, mainTextureBuffer2, gaussianBlurMaterial);
            Graphics.Blit(emissionMapBuffer1, emissionMapBuffer2, gaussianBlurMaterial);
        
            // 縦軸
            gaussianBlurMaterial.SetVector("_Offsets", new Vector4(0, vOffset, 0, 0));
            Graphics.Blit(mainTextureBuffer2, mainTextureBuffer1, gaussianBlurMaterial);
            Graphics.Blit(emissionMapBuffer2, emissionMapBuffer1, gaussianBlurMaterial);
            
            // The blur is redone on every frame that takes this path, even when no input changed.
            rend.sharedMaterial.mainTexture = mainTextureBuffer1;
            rend.sharedMaterial.SetTexture(Shader.PropertyToID("_EmissionMap"), emissionMapBuffer1);
        }
        else
        {
            // Checks parameter.CellSprite directly; with none, the texture is cleared and the
            // renderer hidden.
            if (parameter.CellSprite == null)
            {
                rend.sharedMaterial.mainTexture = null;
                rend.enabled = false;
            }
            else
            {
                rend.enabled = true;

                rend.sharedMaterial.mainTexture = parameter.CellSprite.texture;
            }
        
            // The emission map is bound unblurred in both cases, even when it is null.
            rend.sharedMaterial.SetTexture("_EmissionMap", parameter.EmissionMap);
        }
    }

    /// <summary>
    /// 重みの更新
    /// </summary>
    private void UpdateWeights()
    {
        if(!IsChangedBlurGaussianParameter) return;
        
        float sum = 0;
        // Same kernel shape as the blur calculator: intensity 100 gives dispersion 10.
        float dispersion = parameter.GaussianBlurIntensity * parameter.GaussianBlurIntensity * 0.001f;

        for (int i = 0; i < weights.Length; i++)
        {
            float x = i * 2;
            float w = Mathf.Exp(-0.5f * (x * x) / dispersion);

            weights[i] = w;

            // Side taps are counted twice because the kernel is applied symmetrically, so the
            // normalized weights sum to one over both sides.
            if (i > 0) w *= 2;
            sum += w;
        }

        for (int i = 0; i < weights.Length; i++)
        {
            weights[i] /= sum;
        }
        
        // Uploaded only after normalizing, so the shader never sees raw weights.
        gaussianBlurMaterial.SetFloatArray("_Weights", weights);
        
        // The cache is updated only here, so IsChangedBlurGaussianParameter stays true until the
        // weights are recomputed.
        beforeGaussianBlurIntensity = parameter.GaussianBlurIntensity;
        beforeGaussianBlurOffset = parameter.GaussianBlurOffset;
    }

    /// <summary>
    /// リセット
    /// </summary>
    public void CellParameterReset()
    {
        if (parameter == null)
        {
            parameter = GetComponent<ICutParameter>();
        }
        
        // Resets the parameter values first; Update then pushes the changed ones to the material
        // on the next frame.
        parameter.ParameterReset();
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        transform.rotation = Quaternion.identity;
        // Restores the order saved in Awake, undoing any sorting changes made since.
        rend.sortingOrder = initialOrderInLayer;
    }
}
