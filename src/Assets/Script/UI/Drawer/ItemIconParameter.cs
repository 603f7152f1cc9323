/// <summary>
/// Gives an item's icon its settable check and set action, and fills it with the item's recast
/// timer progress, Value divided by Interval.
/// </summary>
public class ItemIconParameter : AxisIconParameter
{
    private RecastTimer recastTimer;
    public override float fillAmount => recastTimer.Value / recastTimer.Interval;

    public ItemIconParameter(AxisSelectTarget<ItemEntity> target)
    {
        IsSettable = () => target.IsSettable;
        recastTimer = target.Origin.RecastTimer;
        OnSet = target.OnSet;
    }
}
