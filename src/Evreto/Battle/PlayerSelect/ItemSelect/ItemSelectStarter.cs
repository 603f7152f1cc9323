/// <summary>
/// Enters ItemSelect first (BattleSpeedManager slows time to 0.1), then plays the start sound and
/// loops the selecting sound.
/// </summary>
public class ItemSelectStarter
{
    BattleStateManager stateManager;

    public ItemSelectStarter(BattleStateManager stateManager)
    {
        this.stateManager = stateManager;
    }

    public void Start()
    {
        stateManager.SetState(BattleState.ItemSelect);
        SingletonMonoBehaviour<SoundEffectPlayer>.Instance.DefaultPlay("StartSkillSelect");
        SingletonMonoBehaviour<SoundEffectPlayer>.Instance.LoopPlay("SelectingSkill", 0.5f);
    }
}
