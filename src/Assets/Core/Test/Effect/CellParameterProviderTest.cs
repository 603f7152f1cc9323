/*
 * Drives one renderer's material from an ICellParameter component on the same object, in edit mode
 * as well as play mode. Each Update compares every parameter with the value it last sent and
 * writes only the changed emission, blur and overlay values to the material. It rebuilds the
 * Gaussian weights when the blur intensity or offset changes. SetTexture then either runs a
 * two-pass blur through half-size render textures for both the main texture and the emission map,
 * or binds the unblurred textures directly. The blur path needs Init to have allocated those
 * buffers, which requires the parameter and its sprite.
 */
using UnityEngine;

/// <summary>
/// Machineクラスで使われているCellParameterProviderのテスト用クラス
/// Machineクラスの主要機能が実装されているわけではなく、エフェクトを確認しやすいようにしたクラス
/// </summary>
[ExecuteAlways]
public class CellParameterProviderTest : MonoBehaviour
{
    [SerializeField] Renderer rend;
    [SerializeField] Shader shader;
    ICellParameter parameter;
    private void Awake()
    {
        // The renderer gets a new material built from the assigned shader, so every later
        // sharedMaterial write lands on this new material and not on the one set up in the scene.
        rend.material = new Material(shader);
        // If no ICellParameter is attached yet, parameter stays null and Init returns early;
        // Update retries the lookup later.
        parameter = GetComponent<ICellParameter>();
        Init();
        // Starts at 5 samples, the same value the non-zero blur branch in Update sets.
        rend.sharedMaterial.SetInt("_SampleCount", 5);
    }

    private void Init()
    {
        if (isInitialized) return;
        if (parameter == null) return;

        var texture = parameter.CellSprite.texture;
        // Each buffer is half the size of the sprite's texture, using integer division; for
        // example, a 512x256 texture gives 256x128 buffers.
        mainTextureBuffer1 = new RenderTexture(texture.width / 2, texture.height / 2, 0, RenderTextureFormat.ARGB32);
        maintextureBuffer2 = new RenderTexture(texture.width / 2, texture.height / 2, 0, RenderTextureFormat.ARGB32);
        emissionMapBuffer1 = new RenderTexture(texture.width / 2, texture.height / 2, 0, RenderTextureFormat.ARGB32);
        emissionMapBuffer2 = new RenderTexture(texture.width / 2, texture.height / 2, 0, RenderTextureFormat.ARGB32);

        isInitialized = true;
    }

    private void Update()
    {
        // Init runs before the parameter lookup, so on the frame the component is first found Init
        // still sees null, and the buffers are only allocated on the next frame.
        if (!isInitialized)
        {
            Init();
        }

        if (parameter == null)
        {
            parameter = GetComponent<ICellParameter>();
        }

        //Transition
        if (beforeEmissionColor != parameter.EmissionColor)
        {
            // Each before* field holds the value last pushed, so the material is written only on
            // change. These fields start at their defaults (a zero Color, 0f), so a parameter that
            // equals the default is not written until it changes.
            rend.sharedMaterial.SetColor("_EmissionColor", parameter.EmissionColor);
            beforeEmissionColor = parameter.EmissionColor;
        }
        if (beforeEmissionIntensity != parameter.EmissionIntensity)
        {
            rend.sharedMaterial.SetFloat("_EmissionIntensity", parameter.EmissionIntensity);
            beforeEmissionIntensity = parameter.EmissionIntensity;
        }

        //Blur
        if (beforeBlurHorizontal != parameter.BlurHorizontal)
        {
            rend.sharedMaterial.SetFloat("_HorizontalIntensity", parameter.BlurHorizontal);
            beforeBlurHorizontal = parameter.BlurHorizontal;
        }
        if (beforeBlurIntensity != parameter.BlurIntensity)
        {
            rend.sharedMaterial.SetFloat("_BlurIntensity", parameter.BlurIntensity);
            // A blur intensity that is approximately zero drops the shader to a single sample; any
            // other value uses 5.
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

        //OverlayColor
        if (beforeOverColor != parameter.OverColor)
        {
            // The overlay colour is written to the material's main colour property.
            rend.sharedMaterial.color = parameter.OverColor;
            beforeOverColor = parameter.OverColor;
        }

        //Blur
        if (IsChangedBlurGaussianParameter) UpdateWeights();

        // Runs every frame, so while the Gaussian blur is active all the blits repeat even when no
        // input has changed.
        SetTexture();
    }


    Sprite beforeCellSprite;
    Texture beforeEmissionMap;

    Color beforeEmissionColor;
    float beforeEmissionIntensity;

    float beforeBlurHorizontal;
    float beforeBlurIntensity;

    Color beforeOverColor;

    /// <summary>
    /// The intensity and offset the current weights were built from, used by
    /// IsChangedBlurGaussianParameter.
    /// </summary>
    float beforeGaussianBlurOffset;
    float beforeGaussianBlurIntensity;

    /// <summary>
    /// Receives _Offsets and _Weights and is used for both blur passes.
    /// </summary>
    [SerializeField] Material gaussianBlurMaterial;
    RenderTexture mainTextureBuffer1;
    RenderTexture maintextureBuffer2;
    RenderTexture emissionMapBuffer1;
    RenderTexture emissionMapBuffer2;
    bool isInitialized;

    private void SetTexture()
    {
        //Texture
        var cellSprite = beforeCellSprite;
        // When a value changed, both the local and the cache take the new value; otherwise the
        // cache already equals it. Either way cellSprite and emissionMap hold the current
        // parameter values.
        if (beforeCellSprite != parameter.CellSprite)
        {
            cellSprite = parameter.CellSprite;
            beforeCellSprite = parameter.CellSprite;
        }
        var emissionMap = beforeEmissionMap;
        if (beforeEmissionMap != parameter.EmissionMap)
        {
            emissionMap = parameter.EmissionMap;
            beforeEmissionMap = parameter.EmissionMap;
        }

        //Blur2
        if (IsExecutableGaussianBlur)
        {
            // Copying the full-size sources into the half-size buffers also scales them down
            // before blurring.
            Graphics.Blit(cellSprite.texture, mainTextureBuffer1);
            Graphics.Blit(emissionMap, emissionMapBuffer1);

            // The offset is given in pixels and converted to UV units for each axis; an offset of
            // 2 on a 256-wide buffer gives 2/256 = 0.0078125.
            var offsetX = parameter.GaussianBlurOffset / mainTextureBuffer1.width;
            var offsetY = parameter.GaussianBlurOffset / mainTextureBuffer1.height;
            gaussianBlurMaterial.SetVector("_Offsets", new(offsetX,0,0,0));
            // Horizontal pass from buffer 1 to buffer 2, then a vertical pass back into buffer 1,
            // so buffer 1 holds the final result. _Offsets must be set before each pair of blits.
            Graphics.Blit(mainTextureBuffer1, maintextureBuffer2, gaussianBlurMaterial);
            Graphics.Blit(emissionMapBuffer1, emissionMapBuffer2, gaussianBlurMaterial);
            gaussianBlurMaterial.SetVector("_Offsets", new(0,offsetY,0,0));
            Graphics.Blit(maintextureBuffer2, mainTextureBuffer1, gaussianBlurMaterial);
            Graphics.Blit(emissionMapBuffer2, emissionMapBuffer1, gaussianBlurMaterial);

            rend.sharedMaterial.mainTexture = mainTextureBuffer1;
            rend.sharedMaterial.SetTexture(Shader.PropertyToID("_EmissionMap"), emissionMapBuffer1);
        }
        else
        {
            // The unblurred path reads the textures straight from the parameter.
            rend.sharedMaterial.mainTexture = parameter.CellSprite.texture;
            rend.sharedMaterial.SetTexture("_EmissionMap", parameter.EmissionMap);
        }
    }

    private bool IsExecutableGaussianBlur
    {
        get
        {
            if (Mathf.Approximately(0, parameter.GaussianBlurIntensity)) return false;
            return true;
        }
    }

    private bool IsChangedBlurGaussianParameter
    {
        get
        {
            if (!Mathf.Approximately(beforeGaussianBlurIntensity, parameter.GaussianBlurIntensity)) return true;
            if (!Mathf.Approximately(beforeGaussianBlurOffset, parameter.GaussianBlurOffset)) return true;
            return false;
        }
    }

    /// <summary>
    /// Ten weights: the centre tap and nine taps that are used on each side.
    /// </summary>
    float[] weights = new float[10];
    private void UpdateWeights()
    {
        float total = 0;

        // Acts as the Gaussian's variance: intensity 100 gives 100*100*0.001 = 10.
        var tempWeight = parameter.GaussianBlurIntensity * parameter.GaussianBlurIntensity * 0.001f;

        for (var i = 0; i < weights.Length; i++)
        {
            var pos = i * 2f;
            // Tap i sits at distance 2i. With tempWeight 10, tap 1 gives exp(-0.5*4/10) =
            // exp(-0.2) ≈ 0.819, and the centre tap gives 1.
            var w = Mathf.Exp(-0.5f * pos * pos / tempWeight);
            weights[i] = w;
            if (i > 0) w *= 2; //正か負で同じ重さになるよ
            total += w;
        }
        
        // The total counts the centre once and every other tap twice, so after division weights[0]
        // plus twice the sum of the rest equals 1.
        for (var i = 0; i < weights.Length; i++)
        {
            weights[i] /= total;
        }
        gaussianBlurMaterial.SetFloatArray("_Weights", weights);

        // Storing these makes IsChangedBlurGaussianParameter return false until the intensity or
        // offset changes again.
        beforeGaussianBlurIntensity = parameter.GaussianBlurIntensity;
        beforeGaussianBlurOffset = parameter.GaussianBlurOffset;
    }
}
