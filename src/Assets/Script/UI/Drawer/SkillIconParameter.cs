/// <summary>
/// Gives a skill's icon its settable check and set action; its fill is always full.
/// </summary>
public class SkillIconParameter : AxisIconParameter
{
    public override float fillAmount => 1;

    public SkillIconParameter(AxisSelectTarget<SkillEntity> target)
    {
        IsSettable = () => target.IsSettable;
        OnSet = target.OnSet;
    }
}
