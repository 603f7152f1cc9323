/*
 * Lists the flags an event needs, each with its required value.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class EventCondition
{
    [SerializeField]
    private Flag[] flags;

    public IEnumerable Flags => flags;
}
