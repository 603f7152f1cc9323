/*
 * Serializable base data for one item, edited in the Unity inspector: its identifier and name,
 * recast time, fragment cost, and two description texts. Public properties expose every field as
 * read-only.
 */
using UnityEngine;

[System.Serializable]
public class ItemBaseData
{
    [SerializeField] private int id;
    [SerializeField] private string name;

    /// <summary>
    /// Passed unchanged to the item's RecastTimer when ItemEntity is built.
    /// </summary>
    [SerializeField] private float recastTime;
    [SerializeField] private int fragmentCost;

    [SerializeField, TextArea] private string description;
    [SerializeField, TextArea] private string battleDescription;

    public int Id => id;
    public string Name => name;
    public float RecastTime => recastTime;
    public int FragmentCost => fragmentCost;
    public string Description => description;
    public string BattleDescription => battleDescription;
}
