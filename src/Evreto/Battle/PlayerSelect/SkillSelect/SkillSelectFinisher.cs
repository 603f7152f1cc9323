/// <summary>
/// Ends skill selection: plays the finish sound, stops the looping selection sound and sets
/// Default, which restores full time scale.
/// </summary>
public class SkillSelectFinisher
{
    BattleStateManager stateManager;

    public SkillSelectFinisher(BattleStateManager stateManager)
    {
        this.stateManager = stateManager;
    }

    public void Finish()
    {
        SingletonMonoBehaviour<SoundEffectPlayer>.Instance.DefaultPlay("FinishSkillSelect");
        SingletonMonoBehaviour<SoundEffectPlayer>.Instance.LoopStop("SelectingSkill");
        stateManager.SetState(BattleState.Default);
    }
}
