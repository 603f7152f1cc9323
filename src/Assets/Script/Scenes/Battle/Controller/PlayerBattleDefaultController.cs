/// <summary>
/// プレイヤーのデフォルト時の入力先
/// </summary>
public class PlayerBattleDefaultController : InputControll
{
    private SkillSelectStarter skillSelectStarter;
    private ItemSelectStarter itemSelectStarter;
    private ParryExecuter parryExecuter;
    /// <summary>
    /// Fixed at construction, so whether the left trigger opens item selection cannot change for
    /// this controller.
    /// </summary>
    bool isUsableItem;

    public PlayerBattleDefaultController(SkillSelectStarter skillSelectStarter,
        ParryExecuter parryExecuter, ItemSelectStarter itemSelectStarter, bool isUsableItem)
    {
        this.skillSelectStarter = skillSelectStarter;
        this.itemSelectStarter = itemSelectStarter;
        this.parryExecuter = parryExecuter;
        this.isUsableItem = isUsableItem;
    }

    public override void RightTriggerDown()
    {
        // Reacts to the trigger press; this class does not override the release.
        skillSelectStarter.Start();
    }

    public override void DicisionButtonDown()
    {
        // While this controller is current, the decision button parries.
        parryExecuter.Parry();
    }

    public override void LeftTriggerDown()
    {
        // When items are not usable, the press is ignored and nothing else happens.
        if (!isUsableItem) { return; }
        itemSelectStarter.Start();
    }
}
