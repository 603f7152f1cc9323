/*
 * Drives skill selection while this control is current. The stick axes arrive every frame and the
 * decision button goes to a SkillSelector. A right-trigger release ends the selection and then
 * calls the finisher.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerSkillSelectController : InputControll
{
    private SkillSelector skillSelector;
    private SkillSelectFinisher selectFinisher;

    public PlayerSkillSelectController(SkillSelector skillSelector, SkillSelectFinisher selectFinisher)
    {
        this.skillSelector = skillSelector;
        this.selectFinisher = selectFinisher;
    }

    public override void RightTriggerUp()
    {
        // The selector's end action runs before Finish is called.
        skillSelector.SelectEndAction();
        selectFinisher.Finish();
    }

    public override void ChangeHorizontalAxis(float value)
    {
        skillSelector.SetHorizontal(value);
    }

    public override void ChangeVerticalAxis(float value)
    {
        skillSelector.SetVertical(value);
    }

    public override void DicisionButtonDown()
    {
        skillSelector.TargetSet();
    }
}
