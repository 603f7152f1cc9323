/*
 * Copies the player's field state into plain serializable fields, and DataToJson writes them out
 * with JsonUtility. The constructor reads hit points, experience, position, fragment count, items,
 * skills and collected data from a Field.PlayerFieldData in one pass. The getters expose the
 * result as read-only values and lists. Possessed items are stored as two parallel lists, one of
 * ids and one of counts, matched by index.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// プレイヤーのステータスに保存される情報
/// </summary>
[System.Serializable]
public class PlayerSaveData : AbstractSaveData
{
    [SerializeField]
    int currentHp;
    public int CurrentHp { get { return currentHp; } }

    [SerializeField]
    int totalExp;
    public int TotalExp { get { return totalExp; } }

    [SerializeField]
    private Vector3 position;
    public Vector3 Position { get { return position; } }

    [SerializeField]
    private int fragment;
    public int Fragment { get { return fragment; } }

    [SerializeField]
    private List<int> installedItemIds = new List<int>();
    public IReadOnlyList<int> InstalledItemIds { get { return installedItemIds; } }

    [SerializeField]
    private List<int> possessionItemIds = new List<int>();
    public IReadOnlyList<int> PossessionItemIds { get { return possessionItemIds; } }

    [SerializeField]
    private List<int> possessionItemCounts = new List<int>();
    public IReadOnlyList<int> PossessionItemCounts { get { return possessionItemCounts; } }

    [SerializeField]
    private List<int> collectedDataIds = new List<int>();
    public IReadOnlyList<int> CollectedDataIds { get { return collectedDataIds; } }

    [SerializeField]
    private List<int> possessionSkillIds = new List<int>();
    public IReadOnlyList<int> PossessionSkillIds { get { return possessionSkillIds; } }

    [SerializeField]
    private List<int> installedSkillIds = new List<int>();
    public IReadOnlyList<int> InstalledSkillIds { get { return installedSkillIds; } }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="playerFieldData">セーブされるプレイヤーが持つ情報</param>
    public PlayerSaveData(Field.PlayerFieldData playerFieldData)
    {
        currentHp = playerFieldData.parameterData.CurrentHp;
        totalExp = playerFieldData.TotalExp;
        position = playerFieldData.Position;
        fragment = playerFieldData.FragmentContainer.Value;

        // Ids and counts are appended in the same loop, so index i of each list describes the same
        // possessed item.
        foreach (var item in playerFieldData.ItemContainer.PossessionItems)
        {
            possessionItemIds.Add(item.Id);
            possessionItemCounts.Add(item.Count);
        }
        foreach (var item in playerFieldData.ItemContainer.InstalledItems)
        {
            // An empty install slot is saved as id 0, which keeps the list length and slot order
            // the same as the container's.
            var id = item == null ? 0 : item.Id;
            installedItemIds.Add(id);
        }

        possessionSkillIds = playerFieldData.SkillContainer.PossessionSkillIds;
        // ToList builds a new list from the installed skill ids, whatever sequence type they come
        // in.
        installedSkillIds = playerFieldData.SkillContainer.InstalledSkillIds.ToList();

        collectedDataIds = playerFieldData.collectedDataIds;
    }

    public override string DataToJson()
    {
        // JsonUtility writes the private [SerializeField] fields and does not write properties, so
        // the getters add nothing to the JSON.
        return JsonUtility.ToJson(this);
    }
}
