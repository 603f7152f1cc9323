/*
 * Records when a save happened: DataToJson stamps the current local time into the fields, then
 * serializes them, and SavedTime reads them back as one digit string.
 */
using UnityEngine;

/// <summary>
/// セーブデータに関する設定が保存される情報
/// </summary>
[System.Serializable]
public class SaveDataSetting : AbstractSaveData
{
    [SerializeField]
    int saveYear;
    [SerializeField]
    int saveMonth;
    [SerializeField]
    int saveDate;
    [SerializeField]
    int saveHour;
    [SerializeField]
    int saveMinute;
    [SerializeField]
    int saveSecond;

    /// <summary>
    /// セーブされた時間を文字列にして獲得する
    /// </summary>
    public string SavedTime { get { return saveYear.ToString() + saveMonth.ToString("00") + saveDate.ToString("00") + saveHour.ToString("00") + saveMinute.ToString("00") + saveSecond.ToString("00"); } }

    public override string DataToJson()
    {
        // Each call overwrites the stored time, so the JSON always carries the moment of this
        // call.
        var now = System.DateTime.Now;
        saveYear = now.Year;
        saveMonth = now.Month;
        saveDate = now.Day;
        saveHour = now.Hour;
        saveMinute = now.Minute;
        saveSecond = now.Second;

        return JsonUtility.ToJson(this);
    }
}
