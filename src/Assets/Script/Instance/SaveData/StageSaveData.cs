/*
 * Records the id of the stage that is current when the object is built, and serializes it to JSON
 * with JsonUtility.
 */
using UnityEngine;
using Field;

/// <summary>
/// フィールドのステージに保存される情報
/// </summary>
[System.Serializable]
public class StageSaveData : AbstractSaveData
{
    [SerializeField]
    int stageId;
    public int StageId { get { return stageId; } }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="currentStageController">現在のステージを管理するコントローラー</param>
    public StageSaveData(CurrentStageController currentStageController)
    {
        // Read only once here, so a later stage change does not update this object.
        stageId = currentStageController.currentStage.Id;
    }

    public override string DataToJson()
    {
        return JsonUtility.ToJson(this);
    }
}
