/// <summary>
/// Ends item selection by playing the finish sound, stopping the looping selection sound and
/// returning the state to Default, which restores normal time scale.
/// </summary>
public class ItemSelectFinisher
{
    BattleStateManager stateManager;

    public ItemSelectFinisher(BattleStateManager stateManager)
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
