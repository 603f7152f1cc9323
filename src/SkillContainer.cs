/*
 * Tracks the owned skill ids and an eight-slot loadout. It starts out owning ids 1 to 8, each in
 * its matching slot. Get adds a new id and ignores duplicates, and Install moves an owned id into
 * a slot, swapping places when that id is already equipped.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// スキルと装着スキル数を管理するクラス スキルを取得したときはこちらを使用する 装着可能なスキル数を基本的に超えないことを約束してください　ﾆｺ
/// </summary>
public class SkillContainer
{
    /// <summary>
    /// 現在取得しているスキルのIDを保持するもの
    /// </summary>
    public List<int> PossessionSkillIds { get; } = new List<int>();

    /// <summary>
    /// 装着中のスキルID
    /// </summary>
    public int[] InstalledSkillIds { get; } = new int[8];

    public SkillContainer() {
        for (int i = 0; i < InstalledSkillIds.Length; i++)
        {
            PossessionSkillIds.Add(i + 1);

            InstalledSkillIds[i] = i + 1;
        }
    }

    public void Get(int skillId)
    {
        if (PossessionSkillIds.Contains(skillId)) return;
        PossessionSkillIds.Add(skillId);
    }

    /// <summary>
    /// 装着 Dragをした時はこれで装着i.e. Playerが持っていなければ装着されない
    /// </summary>
    /// <param name="possessionIndex"></param>
    /// <param name="installIndex"></param>
    public void Install(int possessionIndex,int installIndex)
    {
        //所持スキルの範囲外なら無視
        if (possessionIndex >= PossessionSkillIds.Count) return;
        // installIndex is not range-checked and must be between 0 and 7.
        if (possessionIndex < 0) return;

        int skillId = PossessionSkillIds[possessionIndex];

        // Example: the slots start as [1,2,3,…]; installing id 3 into slot 0 finds it at slot 2,
        // puts 1 there and 3 in slot 0, giving [3,2,1,…]. Installing an id into its own slot
        // leaves the array unchanged, and a new id simply overwrites the slot while the replaced
        // id stays owned.
        if (InstalledSkillIds.Contains(skillId))
        {
            //すでに装着されていたら位置を交換
            int currentInstalledSlot = System.Array.IndexOf(InstalledSkillIds, skillId);
            int currentSkill = InstalledSkillIds[installIndex];
            InstalledSkillIds[currentInstalledSlot] = currentSkill;
            InstalledSkillIds[installIndex] = skillId;
        }
        else
        {
            //新しいスキルなら単純代入
            InstalledSkillIds[installIndex] = skillId;
        }
    }

    public bool IsInstalled(int id) => InstalledSkillIds.Contains(id);
}
