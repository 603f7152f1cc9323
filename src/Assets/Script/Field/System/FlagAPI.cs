/*
 * Defines the serializable key/value Flag and static shortcuts that test specific flags through
 * FlagManager. Each shortcut builds a condition Flag and asks whether the stored value equals it
 * exactly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class Flag
{
    [SerializeField] private string key;
    /// <summary>
    /// The field is public and mutable, so FlagManager can overwrite the value in place.
    /// </summary>
    [SerializeField] public int value;

    public string Key => key;

    public Flag(string key, int value)
    {
        this.key = key;
        this.value = value;
    }
}

public class FlagUtility
{
    /// <summary>
    /// 戦闘チュートリアル中か
    /// </summary>
    public static bool IsTutorialBattle => SingletonMonoBehaviour<FlagManager>.Instance.IsFlagged(new Flag("TUTORIAL", 3));

    public static bool IsUsableItem => SingletonMonoBehaviour<FlagManager>.Instance.IsFlagged(new Flag("UsableItem", 1));

    public static bool IsEncountedInada => SingletonMonoBehaviour<FlagManager>.Instance.IsFlagged(new Flag("EncountedInada", 1));
}
