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
    public string SavedTime { get { return saveYear.ToString() + saveMonth.ToString() + saveDate.ToString() + saveHour.ToString() + saveMinute.ToString() + saveSecond.ToString(); } }

    public override string DataToJson()
    {
        saveYear = System.DateTime.Now.Year;
        saveMonth = System.DateTime.Now.Month;
        saveDate = System.DateTime.Now.Day;
        saveHour = System.DateTime.Now.Hour;
        saveMinute = System.DateTime.Now.Minute;
        saveSecond = System.DateTime.Now.Second;

        return JsonUtility.ToJson(this);
    }
}
