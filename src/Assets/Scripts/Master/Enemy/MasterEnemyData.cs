/*
 * One enemy entry in the master data, holding its id, name, battle stats, cut-scene setting, exp
 * and fragment amounts, and drop table, all set in the inspector and exposed read-only.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MasterEnemyData
{
    [SerializeField]
    private int id;

    [SerializeField]
    private string name;

    [SerializeField]
    private EnemyParameterData parameterData;

    /// <summary>
    /// Links to the asset holding this enemy's battle scene timelines.
    /// </summary>
    [SerializeField]
    private EnemyBattleSceneSetting cutSceneSetting;

    [SerializeField]
    private int exp;

    [SerializeField]
    private int fragment;

    /// <summary>
    /// Each entry carries its own item id and drop probability.
    /// </summary>
    [SerializeField]
    private DropItemData[] dropItemDatas;

    public int Id => id;

    public string Name => name;

    public EnemyParameterData ParamterData => parameterData;

    public EnemyBattleSceneSetting CutSceneSetting => cutSceneSetting;

    public int Exp => exp;

    public int Fragment => fragment;

    public IEnumerable<DropItemData> DropItemDatas => dropItemDatas;
}
