using UnityEngine;

/// <summary>
/// カット内セルに設定するパラメータクラス
/// </summary>
public class CutCellParameter : MonoBehaviour, ICutParameter, ICellParameter
{
    /// <summary>
    /// メインカラー
    /// </summary>
    [SerializeField]
    private Sprite cellSprite;

    /// <summary>
    /// 発光マップ
    /// </summary>
    [SerializeField]
    private Texture2D emissionMap;

    /// <summary>
    /// 発光カラー
    /// </summary>
    [SerializeField]
    private Color emissionColor = Color.white;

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
    private float gaussianBlurOffset;

    /// <summary>
    /// 縦長画像か
    /// </summary>
    [SerializeField]
    private bool isPortrait;
    
    /// <summary>
    /// 色設定クラス
    /// </summary>
    private PropColorSetting colorSetting;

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
    /// メインカラー
    /// </summary>
    public Sprite CellSprite => cellSprite;
    
    /// <summary>
    /// 発光マップ
    /// </summary>
    public Texture EmissionMap => emissionMap;

    /// <summary>
    /// 発光カラー
    /// </summary>
    public Color EmissionColor => emissionColor;

    /// <summary>
    /// 発光の強さ
    /// </summary>
    public float EmissionIntensity => emissionIntensity;

    /// <summary>
    /// 霧化エフェクトの濃度
    /// </summary>
    public float BlurHorizontal => blurHorizontal;

    /// <summary>
    /// ブラー強度
    /// </summary>
    public float BlurIntensity => blurIntensity;

    /// <summary>
    /// オーバーカラー
    /// </summary>
    public Color OverColor { get; private set; }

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
    /// 初期化
    /// </summary>
    public void Initialize(Color color)
    {
        OverColor = color;
        cellSprite = null;
        emissionMap = null;
    }

    /// <summary>
    /// 発色設定クラスのセット
    /// </summary>
    /// <param name="colorSetting"></param>
    public void ColorSettingSet(PropColorSetting colorSetting)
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

        emissionColor = colorSetting.EmissionColor;
        emissionIntensity = colorSetting.EmissionIntensity;
        blurHorizontal = 0f;
        blurIntensity = 0f;
        xScale = defaultXScale;
        gaussianBlurIntensity = 0;
        gaussianBlurOffset = 1;
    }
}
