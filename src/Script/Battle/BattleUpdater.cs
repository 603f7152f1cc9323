/*
 * Drives the battle every frame: each state change sets three flags, and Update runs the main
 * progressor and each selector only while its flag is set.
 */
using UnityEngine;
using UniRx;

public class BattleUpdater : MonoBehaviour
{
    private BattleProgressor battleProgressor;
    private SkillSelector skillSelector;
    private ItemSelector itemSelector;
    private bool canProgressMain;
    private bool canProgressSkillSelect;
    private bool canProgressItemSelect;

    public void initialize(BattleProgressor battleProgressor, SkillSelector skillSelector, ItemSelector itemSelector, BattleStateManager battleStateManager)
    {
        this.battleProgressor = battleProgressor;
        this.skillSelector = skillSelector;
        this.itemSelector = itemSelector;

        battleStateManager.StateProperty.Subscribe(state =>
         {
             // Main progress keeps running in every state except the two death states, including
             // WaitStart, SkillSelect and ItemSelect.
             canProgressMain = (state != BattleState.TargetDeath && state != BattleState.PlayerDeath);
             canProgressSkillSelect = (state == BattleState.SkillSelect);
             canProgressItemSelect = (state == BattleState.ItemSelect);
         });
    }

    /// <summary>
    /// Before initialize runs, all flags are false, so none of the unset fields is called.
    /// </summary>
    private void Update()
    {
        if(canProgressMain)battleProgressor.Progress();
        if(canProgressSkillSelect)skillSelector.Progress();
        if(canProgressItemSelect)itemSelector.Progress();
    }
}
