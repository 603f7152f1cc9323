using UnityEngine;

/// <summary>
/// フィールド上のプロップセルのパラメータを管理するクラス
/// </summary>
public class FieldPropCellParameter : MonoBehaviour, ICellParameter
{
    /// <summary>
    /// セル画像
    /// </summary>
    [SerializeField]
    private Sprite cellSprite;

    /// <summary>
    /// 発光マップ
    /// </summary>
    [SerializeField]
    private Texture emissionMap;
    
    /// <summary>
    /// 発色色設定
    /// </summary>
    [SerializeField]
    private PropColorSetting colorSetting;

    /// <summary>
    /// 絵柄画像
    /// </summary>
    public Sprite CellSprite => cellSprite;

    /// <summary>
    /// 発光マップ
    /// </summary>
    public Texture EmissionMap => emissionMap;

    /// <summary>
    /// 発光色
    /// </summary>
    public Color EmissionColor
    {
        get
        {
            if (colorSetting == null)
            {
                return Color.white;
            }
            return colorSetting.EmissionColor;
        }
    }

    /// <summary>
    /// 発光強度
    /// </summary>
    public float EmissionIntensity
    {
        get
        {
            if (colorSetting == null)
            {
                return 0;
            }
            return colorSetting.EmissionIntensity;
        }
    }

    /// <summary>
    /// プロップカットでは使用しない
    /// </summary>
    public float BlurHorizontal => 0;

    /// <summary>
    /// プロップカットでは使用しない
    /// </summary>
    public float BlurIntensity => 0;

    /// <summary>
    /// オーバーカラー
    /// </summary>
    public Color OverColor
    {
        get; private set;
    }

    /// <summary>
    /// プロップカットでは使用しない
    /// </summary>
    public float GaussianBlurIntensity => 0;

    /// <summary>
    /// プロップカットでは使用しない
    /// </summary>
    public float GaussianBlurOffset => 0;

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize(Color overColor)
    {
        OverColor = overColor;
    }

    /// <summary>
    /// パラメータのリセット
    /// </summary>
    public void ParameterReset()
    {
    }
}
