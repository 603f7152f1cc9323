/*
 * Keeps a SpriteRenderer in step with an ICellParameter component on the same object. Awake gives
 * the renderer its own material built from the shader; every Update, in play mode and in the
 * editor, compares the parameter's sprite, emission map, emission color, emission intensity and
 * over color with cached copies and writes only the changed ones to the renderer or its material.
 */
using UnityEngine;

/// <summary>
/// フィールド上のセル画像を制御するクラス
/// </summary>
[ExecuteAlways]
public class FieldCellController : MonoBehaviour
{
    /// <summary>
    /// 描画コンポーネント
    /// </summary>
    [SerializeField]
    private SpriteRenderer rend;

    /// <summary>
    /// シェーダー
    /// </summary>
    [SerializeField]
    private Shader shader;

    /// <summary>
    ///　パラメータ
    /// </summary>
    private ICellParameter parameter;

    /// <summary>
    ///　変更前の画像
    /// </summary>
    private Sprite beforeCellSprite;

    /// <summary>
    ///　変更前の発光マップ
    /// </summary>
    private Texture beforeEmissionMap;

    /// <summary>
    ///　変更前の発色色
    /// </summary>
    private Color beforeEmissionColor;

    /// <summary>
    ///　変更前の発色強度
    /// </summary>
    private float beforeEmissionIntensity;

    /// <summary>
    ///　変更前のオーバーカラー
    /// </summary>
    private Color beforeOverColor;

    private void Awake()
    {
        // マテリアルインスタンスを生成
        rend.material = new Material(shader);
        // Update fetches it again while it is still null.
        parameter = GetComponent<ICellParameter>();

        // フィールド上の強制移動カットでフリーズする為、サンプリングは1回に制限
        rend.sharedMaterial.SetInt("_SampleCount", 1);
    }

    private void Update()
    {
        if (parameter == null)
        {
            parameter = GetComponent<ICellParameter>();
        }

        // 発光色に変更があった場合、Materialのパラメーターに更新を反映する
        if (beforeEmissionColor != parameter.EmissionColor)
        {
            rend.sharedMaterial.SetColor("_EmissionColor", parameter.EmissionColor);
            beforeEmissionColor = parameter.EmissionColor;
        }

        // 発光の強さに変更があった場合、Materialのパラメーターに更新を反映する
        if (beforeEmissionIntensity != parameter.EmissionIntensity)
        {
            rend.sharedMaterial.SetFloat("_EmissionIntensity", parameter.EmissionIntensity);
            beforeEmissionIntensity = parameter.EmissionIntensity;
        }

        // オーバーカラー
        if (beforeOverColor != parameter.OverColor)
        {
            // The over color is written to the material's main color property.
            rend.sharedMaterial.color = parameter.OverColor;
            beforeOverColor = parameter.OverColor;
        }

        SetTexture();
    }

    /// <summary>
    /// 絵柄画像のセット
    /// </summary>
    private void SetTexture()
    {
        // メインの絵柄画像に変更があった場合、SpriteRendererに更新を反映する
        if (beforeCellSprite != parameter.CellSprite)
        {
            // Sprites are compared by reference, so only a different Sprite object triggers the
            // update.
            rend.sprite = parameter.CellSprite;
            beforeCellSprite = parameter.CellSprite;
        }

        // 発光マップに変更があった場合、Materialのパラメーターに更新を反映する
        if (beforeEmissionMap != parameter.EmissionMap)
        {
            rend.sharedMaterial.SetTexture("_EmissionMap", parameter.EmissionMap);
            beforeEmissionMap = parameter.EmissionMap;
        }
    }
}
