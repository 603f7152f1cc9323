using UnityEngine;

/// <summary>
/// エフェクトレイヤー上のセルパラメータ設定クラス
/// </summary>
public class EffectCellParameter : MonoBehaviour, ICutParameter, ICellParameter
{
    /// <summary>
    /// セル画像
    /// </summary>
    [SerializeField]
    private Sprite cellSprite;

    /// <summary>
    /// 発光用Texture
    /// </summary>
    [SerializeField]
    private Texture emissionMap;
    
    /// <summary>
    /// 発色色の初期値
    /// </summary>
    [SerializeField]
    [ColorUsage(true, true)]
    private Color emissionColor = Color.white;

    /// <summary>
    /// 発色色を上塗りする色
    /// </summary>
    [SerializeField]
    [ColorUsage(true, true)]
    private Color overColor = Color.white;
    
    /// <summary>
    /// 発色色設定
    /// </summary>
    private EffectColorSetting colorSetting;

    /// <summary>
    /// 発光の強さ
    /// </summary>
    [SerializeField]
    private float emissionIntensity;

    /// <summary>
    /// 霧化エフェクトの濃度
    /// </summary>
    [SerializeField]
    [Range(0, 1)]
    private float blurHorizontal;

    /// <summary>
    /// ブラー強度
    /// </summary>
    [SerializeField]
    [Range(0, 0.01f)]
    private float blurIntensity;

    /// <summary>
    /// ガウシアンブラーのぼかし強度
    /// </summary>
    [SerializeField]
    [Range(0, 1000)]
    private float gaussianBlurIntensity;

    /// <summary>
    /// ガウシアンブラーのピクセル間隔
    /// </summary>
    [SerializeField]
    [Range(1, 10)]
    private float gaussianBlurOffset = 1;

    /// <summary>
    /// 横軸のデフォルトの拡大率
    /// </summary>
    private float defaultXScale = 21;

    /// <summary>
    /// 横軸の拡大率
    /// </summary>
    [SerializeField]
    private float xScale = 21;

    /// <summary>
    /// 縦長画像か
    /// </summary>
    [SerializeField]
    private bool isPortrait;

    /// <summary>
    /// 絵柄画像
    /// </summary>
    public Sprite CellSprite => cellSprite;

    /// <summary>
    /// 発光用Texture
    /// </summary>
    public Texture EmissionMap => emissionMap;

    /// <summary>
    /// 発色色の初期値
    /// </summary>
    public Color EmissionColor => emissionColor;

    /// <summary>
    /// 発色の強さ
    /// </summary>
    public float EmissionIntensity => emissionIntensity;

    /// <summary>
    /// 水平方向への合成強度
    /// </summary>
    public float BlurHorizontal => blurHorizontal;

    /// <summary>
    /// ブラーエフェクトの適用強度
    /// </summary>
    public float BlurIntensity => blurIntensity;

    /// <summary>
    /// オーバーカラー
    /// </summary>
    public Color OverColor => overColor;

    /// <summary>
    /// ガウシアンブラーのぼかし強度
    /// </summary>
    public float GaussianBlurIntensity => gaussianBlurIntensity;

    /// <summary>
    /// ガウシアンブラーのピクセル間隔
    /// </summary>
    public float GaussianBlurOffset => gaussianBlurOffset;
   
    /// <summary>
    /// 横軸の拡大率
    /// </summary>
    public float XScale => xScale;

    /// <summary>
    /// 縦長画像か
    /// </summary>
    public bool IsPortrait => isPortrait;

    /// <summary>
    /// 発色色の設定
    /// </summary>
    /// <param name="colorSetting"></param>
    public void ColorSettingSet(EffectColorSetting colorSetting)
    {
        this.colorSetting = colorSetting;
        ParameterReset();
    }

    /// <summary>
    /// パラメータのリセット
    /// </summary>
    public void ParameterReset()
    {
        if (colorSetting == null) return;

        overColor = colorSetting.OverColor;
        emissionColor = colorSetting.EmissionColor;
        emissionIntensity = colorSetting.EmissionIntensity;
        blurHorizontal = 0f;
        blurIntensity = 0f;
    }
}
