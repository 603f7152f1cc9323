/*
 * Holds one collectable's serialized master data: id, name, description and how many fragments it
 * can yield.
 */
using UnityEngine;

[System.Serializable]
public class MasterCollectData
{
    [SerializeField] int id;
    [SerializeField] string name;
    [SerializeField] int gettableFragment = 0;
    [SerializeField, TextArea] string description;

    public int Id => id;
    public string Name => name;
    public int GettableFragment => gettableFragment;
    public string Description => description;
}
