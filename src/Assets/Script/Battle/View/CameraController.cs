/*
 * Post-processes the camera image: each frame is shrunk and regrown through the blur material,
 * combined with the original in the diffusion material, shifted by chromatic aberration and drawn
 * out through the radial blur material. SetUp ties a slow mode to the battle state, which turns on
 * the SLOW keyword, runs a threshold coroutine and adds a slow material pass. Setting values reach
 * the materials only when they differ from cached copies, and LateUpdate moves the camera by
 * offsets added during the frame.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using UniRx;

/// <summary>
/// 後処理カメラ動作を行うクラス
/// </summary>
[ExecuteInEditMode]
[ImageEffectAllowedInSceneView]
public class CameraController : MonoBehaviour
{
    /// <summary>
    /// レンダリングエフェクト設定
    /// </summary>
    [SerializeField]
    private RenderEffectSetting setting;

    /// <summary>
    /// カメラ
    /// </summary>
    [SerializeField]
    private Camera cameraEntity;

    /// <summary>
    /// ラディアルブラーの強さ
    /// </summary>
    [SerializeField]
    [Range(0, 1)]
    private float radialBlurStrengh;

    /// <summary>
    /// カメラの初期位置
    /// </summary>
    [SerializeField]
    private Vector3 initialPos;

    /// <summary>
    /// ブラーエフェクト
    /// </summary>
    [SerializeField]
    private Material blur;

    /// <summary>
    /// 拡散エフェクト
    /// </summary>
    [SerializeField]
    private Material diffusion;

    /// <summary>
    /// クロマティック収差エフェクト
    /// </summary>
    [SerializeField]
    private Material chromaticAberration;

    /// <summary>
    /// ラディアルブラーエフェクト
    /// </summary>
    [SerializeField]
    private Material radialBlur;

    /// <summary>
    /// スローエフェクト
    /// </summary>
    [SerializeField]
    private Material slowEffect;

    /// <summary>
    /// スローか
    /// </summary>
    private bool isSlow = false;

    /// <summary>
    /// 描画用のRenderTeture格納配列
    /// </summary>
    private RenderTexture[] renderTextures = new RenderTexture[30];

    /// <summary>
    /// 追加するポジション
    /// </summary>
    public Vector3 additionalPos;

    /// <summary>
    /// 変更前の拡散コントラスト
    /// </summary>
    private float beforeContrastDiffusion;

    /// <summary>
    /// 変更前の拡散強度
    /// </summary>
    private float beforeDiffusionIntensity;

    /// <summary>
    /// 変更前のずれ
    /// </summary>
    private float beforeDisplacement;

    /// <summary>
    /// 変更前のブラー強度
    /// </summary>
    private float beforeBlurStrength;

    /// <summary>
    /// レンダリングエフェクト設定
    /// </summary>
    public RenderEffectSetting Setting
    {
        get { return setting; }
    }

    /// <summary>
    /// カメラ
    /// </summary>
    public Camera CameraEntity
    {
        get { return cameraEntity; }
    }

    private void Awake()
    {
        // Zeroed so it matches beforeBlurStrength's starting 0; OnRenderImage sends the strength
        // only when it differs from that cache.
        radialBlur.SetFloat("_Strength", 0);
        if (setting == null) return;
        // With no arguments SetUp keeps the serialized setting and, having no state manager,
        // subscribes nothing.
        SetUp();
    }

    public void SetUp(RenderEffectSetting setting = null, BattleStateManager battleStateManager = null)
    {
        if (setting != null)
        {
            this.setting = setting;
        }

        if (battleStateManager == null) return;
        // Every state change reruns this: SkillSelect or ItemSelect start slow mode and any other
        // state ends it, so FinishSlow also runs on states that never started it.
        battleStateManager.StateProperty.Subscribe(state =>
        {
            if (state == BattleState.SkillSelect || state == BattleState.ItemSelect)
            {
                StartSlow();
                return;
            }
            FinishSlow();
        });
    }

    private void LateUpdate()
    {
        // Offsets added during the frame are applied once here and cleared; the move stays until
        // EffectReset restores initialPos.
        transform.position += additionalPos;
        additionalPos = Vector3.zero;
    }
    
    
    /// <summary>
    /// 描画に使うRenderTextureの制御
    /// </summary>
    /// <param name="src">描画コンポーネントを含むオブジェクトから受け取ったビューデータ</param>
    /// <param name="dest">アウトプットであり画面に描画されるビューデータ</param>
    private void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        if (setting == null)
        {
            Graphics.Blit(src, dest);
            return;
        }

        int width = src.width;
        int height = src.height;
        RenderTexture rt = src;

        // Each cached value starts at 0, so a material keeps its own value until the setting
        // differs from the last value sent.
        if (beforeDisplacement != setting.Displacement)
        {
            chromaticAberration.SetFloat("_Offset", setting.Displacement);
            beforeDisplacement = setting.Displacement;
        }

        if (beforeContrastDiffusion != setting.Contrast)
        {
            diffusion.SetFloat("_Contrast_Diffusion", setting.Contrast);
            beforeContrastDiffusion = setting.Contrast;
        }

        if (beforeDiffusionIntensity != setting.Intensity)
        {
            diffusion.SetFloat("_Intensity_Difffusion", setting.Intensity);
            beforeDiffusionIntensity = setting.Intensity;
        }


        // ブラー、ラジアルブラー強度の 変更を反映する
        if (beforeBlurStrength != radialBlurStrengh)
        {
            radialBlur.SetFloat("_Strength", radialBlurStrengh);
            beforeBlurStrength = radialBlurStrengh;
        }

        // 拡散エフェクトで使用するParameter設定
        diffusion.SetTexture("_OriginalTex", src);

        // 画像を半分ずつ縮小しながらブラー化
        int i = 0;
        RenderTexture renderTexture = null;
        // Each pass halves the size and stops before a side drops under 2; 1920x1080 with
        // Iteration 4 fills slots 0 to 3 with 960x540, 480x270, 240x135 and 120x67.
        for (; i < setting.Iteration; i++)
        {
            width /= 2;
            height /= 2;
            if (width < 2 || height < 2)
            {
                break;
            }

            renderTexture = renderTextures[i] = RenderTexture.GetTemporary(width, height);
            // 0pass目でダウンサンプリング 
            Graphics.Blit(rt, renderTexture, blur, 0);
            rt = renderTexture;
        }
        // i now counts the textures made; subtracting 2 skips the smallest, which is only read as
        // the source, so 4 textures give i = 2.
        i -= 2;

        // 元のサイズまで戻しながらブラーをかける
        for (; i >= 0; i--)
        {
            // Each step blurs the smaller texture up into the next-larger one, releases the
            // smaller one and clears its slot; in the example rt ends as the 960x540 texture.
            renderTexture = renderTextures[i];
            // 1pass目でアップサンプリング
            Graphics.Blit(rt, renderTexture, blur, 1);
            renderTextures[i] = null;
            RenderTexture.ReleaseTemporary(rt);
            rt = renderTexture;
        }

        // 拡散エフェクトをかける
        RenderTexture diffusionRt = RenderTexture.GetTemporary(src.width, src.height);
        // The half-size blurred image is the input here, while _OriginalTex gives the diffusion
        // shader the full-size source.
        Graphics.Blit(rt, diffusionRt, diffusion);

        // 色收差エフェクトをかける
        RenderTexture chromaticAberrationRt = RenderTexture.GetTemporary(src.width, src.height);
        Graphics.Blit(diffusionRt, chromaticAberrationRt, chromaticAberration);


        // In slow mode radial blur writes to a temporary that the slow material then draws to
        // dest; otherwise radial blur writes straight to dest.
        if (isSlow)
        {
            RenderTexture radialBlurRt = RenderTexture.GetTemporary(src.width, src.height);
            Graphics.Blit(chromaticAberrationRt, radialBlurRt, radialBlur);
            Graphics.Blit(radialBlurRt, dest, slowEffect);
            RenderTexture.ReleaseTemporary(radialBlurRt);
        }
        else
        {
            // エフェクトをかけた画像を描き込む
            Graphics.Blit(chromaticAberrationRt, dest, radialBlur);
        }

        // 使用したRenderTextureを全て破棄
        RenderTexture.ReleaseTemporary(diffusionRt);
        // rt is the last upsampled texture, the one blur texture the upsample loop did not
        // release.
        RenderTexture.ReleaseTemporary(rt);
        RenderTexture.ReleaseTemporary(chromaticAberrationRt);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void EffectReset()
    {
        // The next OnRenderImage sends this 0 to the radial blur material, and resetting
        // localPosition undoes offsets LateUpdate applied.
        radialBlurStrengh = 0;
        transform.localPosition = initialPos;
    }

    /// <summary>
    /// スローエフェクト開始
    /// </summary>
    private void StartSlow()
    {
        StartCoroutine("SlowEffectDisolve");
        diffusion.EnableKeyword("SLOW");
        chromaticAberration.EnableKeyword("SLOW");
        radialBlur.EnableKeyword("SLOW");
        isSlow = true;
    }

    /// <summary>
    /// スローエフェクト終了
    /// </summary>
    private void FinishSlow()
    {
        diffusion.DisableKeyword("SLOW");
        chromaticAberration.DisableKeyword("SLOW");
        radialBlur.DisableKeyword("SLOW");
        isSlow = false;
        // Stopping leaves _Threshold at its last value; the next StartSlow restarts the count from
        // 0.
        StopCoroutine("SlowEffectDisolve");
    }

    private IEnumerator SlowEffectDisolve()
    {
        float threshold = 0.0f;
        while (threshold <= 0.5f)
        {
            // Lerp(0, 0.5, t) is 0.5 * t capped at t = 1, so each frame adds 4 *
            // unscaledDeltaTime; at 60 fps that is about 0.067, ending after 8 frames near 0.53,
            // whatever Time.timeScale is.
            threshold += Mathf.Lerp(0.0f, 0.5f, Time.unscaledDeltaTime * 8.0f);

            slowEffect.SetFloat("_Threshold", threshold);
            yield return null;
        }
    }
}
