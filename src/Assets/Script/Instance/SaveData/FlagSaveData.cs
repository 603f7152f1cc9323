/*
 * Snapshots a list of Flag objects into two parallel arrays that JsonUtility can serialize, where
 * keys[i] belongs to values[i].
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// フラグに保存される情報
/// </summary>
[System.Serializable]
public class FlagSaveData : AbstractSaveData
{
    /// <summary>
    /// キー
    /// </summary>
    [SerializeField]
    private string[] keys;
    public string[] Keys { get { return keys; } }

    /// <summary>
    /// 値
    /// </summary>
    [SerializeField]
    private int[] values;
    public int[] Values { get { return values; } }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="flags">セーブされるフラグ情報</param>
    public FlagSaveData(List<Flag> flags)
    {
        // Both arrays are built from the same list in the same order, so their indexes match; an
        // empty list gives two empty arrays.
        keys = flags.Select(flag => flag.Key).ToArray();
        values = flags.Select(flag => flag.value).ToArray();
    }

    public override string DataToJson()
    {
        return JsonUtility.ToJson(this);
    }
}
