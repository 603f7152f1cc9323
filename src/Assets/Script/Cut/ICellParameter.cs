/*
 * Sprite, emission, blur and over-colour values that a cell image is drawn with.
 */
using UnityEngine;

/// <summary>
/// セル画像の描画に使うパラメータ
/// </summary>
public interface ICellParameter
{
    Sprite CellSprite { get; }
    Texture EmissionMap { get; }
    Color EmissionColor { get; }
    float EmissionIntensity { get; }
    float BlurHorizontal { get; }
    float BlurIntensity { get; }
    Color OverColor { get; }
    float GaussianBlurIntensity { get; }
    float GaussianBlurOffset { get; }
}
