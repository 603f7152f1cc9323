/// <summary>
/// セーブデータに保存される情報の親クラス
/// </summary>
public abstract class AbstractSaveData
{
    /// <summary>
    /// 自身をJson形式の文字列に変換するメソッド
    /// </summary>
    public abstract string DataToJson();
}
