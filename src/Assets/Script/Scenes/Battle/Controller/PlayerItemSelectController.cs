/*
 * Drives item selection while this control is current. The stick axes arrive every frame and the
 * decision button goes to an ItemSelector. A left-trigger release ends the selection and then
 * calls the finisher.
 */
using UnityEngine;

public class PlayerItemSelectController : InputControll
{
    private ItemSelector itemSelector;
    private ItemSelectFinisher itemSelectFinisher;

    public PlayerItemSelectController(ItemSelector itemSelector, ItemSelectFinisher itemSelectFinisher)
    {
        this.itemSelector = itemSelector;
        this.itemSelectFinisher = itemSelectFinisher;
    }

    public override void ChangeVerticalAxis(float value)
    {
        itemSelector.SetVertical(value);
    }

    public override void ChangeHorizontalAxis(float value)
    {
        itemSelector.SetHorizontal(value);
    }

    public override void DicisionButtonDown()
    {
        itemSelector.TargetSet();
    }

    public override void LeftTriggerUp()
    {
        // The selector's end action runs before Finish is called.
        itemSelector.SelectEndAction();
        itemSelectFinisher.Finish();
    }
}
