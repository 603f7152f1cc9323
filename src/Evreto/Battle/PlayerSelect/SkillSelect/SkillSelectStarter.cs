/// <summary>
/// Sets SkillSelect before the sounds, so BattleSpeedManager drops time scale to 0.1; then it plays
/// the start sound and loops the selecting sound.
/// </summary>
public class SkillSelectStarter
{
    BattleStateManager stateManager;

    public SkillSelectStarter(BattleStateManager stateManager)
    {
        this.stateManager = stateManager;
    }

    public void Start()
    {
        stateManager.SetState(BattleState.SkillSelect);
        SingletonMonoBehaviour<SoundEffectPlayer>.Instance.DefaultPlay("StartSkillSelect");
        SingletonMonoBehaviour<SoundEffectPlayer>.Instance.LoopPlay("SelectingSkill", 0.5f);
    }
}
