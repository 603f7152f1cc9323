/*
 * A serialized pair of an enemy id and its spawn position on a stage, read-only from code.
 */
using UnityEngine;

/// <summary>
/// ステージの敵の出現位置
/// </summary>
[System.Serializable]
public class EnemySpawner
{
    [SerializeField] private int targetEnemyId;
    [SerializeField] private Vector3 spawnPos;

    public int TargetEnemyId => targetEnemyId;
    public Vector3 SpawnPos => spawnPos;
}
