/*
 * A ScriptableObject asset that lists sound-effect entries and builds, on request, a lookup from
 * each SoundEffectTag to the entries carrying that tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "SoundEffectDataBase", menuName = "MasterData/SoundEffectDatabese", order = 2)]
public class SoundEffectDatabase : ScriptableObject
{
    [SerializeField]
    List<SoundEffectData> datas;
    public IReadOnlyList<SoundEffectData> Datas { get { return datas; } }

    public IReadOnlyDictionary<SoundEffectTag, IReadOnlyList<SoundEffectData>> DataListsByTag { get { return dataListsByTag; } }

    public void GenarateDic()
    {
        dataListsByTag.Clear();
        foreach (var tag in Enum.GetValues(typeof(SoundEffectTag)))
        {
            // Every enum value gets an entry, possibly an empty list, so a lookup by any tag finds
            // a key after this runs.
            dataListsByTag.Add((SoundEffectTag)tag, datas.Where(data => data.Tag == (SoundEffectTag)tag).ToList());
        }
    }

    /// <summary>
    /// Filled only by GenarateDic; until it runs, DataListsByTag is empty.
    /// </summary>
    [SerializeField, HideInInspector]
    Dictionary<SoundEffectTag, IReadOnlyList<SoundEffectData>> dataListsByTag = new Dictionary<SoundEffectTag, IReadOnlyList<SoundEffectData>>();
 
} 
