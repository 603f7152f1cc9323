using UnityEngine;

/// <summary>
/// 音の鳴る場所
/// </summary>
public enum SoundEffectTag
{
    /// <summary>
    /// Values are implicitly 0 to 3, so reordering changes Unity-serialized data.
    /// </summary>
    Generic, //オブジェクトの中心から360度汎用的に発生とする効果音。
    SlashHit, //武器が当たった音
    FootStep, //足音。
    System, //システムの音
}
