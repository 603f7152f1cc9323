/*
 * Serialized record pairing an item id with the probability of dropping it.
 */
using System;
using UnityEngine;

[Serializable]
public class DropItemData
{
    [SerializeField]
    private int id;

    [SerializeField]
    private float probability;

    public int Id => id;

    public float Probability => probability;
}
