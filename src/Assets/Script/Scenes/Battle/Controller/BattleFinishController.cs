/*
 * Handles input after a battle ends: the decision button plays a sound, switches to ReturnField,
 * where input is ignored, then fades out over 0.5 seconds and loads the Field scene.
 */
using UnityEngine.SceneManagement;

public class BattleFinishController : InputControll
{
    private FadeManager fadeManager;
    private BattleStateManager stateManager;

    public BattleFinishController(FadeManager fadeManager, BattleStateManager stateManager)
    {
        this.fadeManager = fadeManager;
        this.stateManager = stateManager;
    }

    public override void DicisionButtonDown()
    {
        SystemSoundUtility.Decision();
        stateManager.SetState(BattleState.ReturnField);
        fadeManager.FadeOutStart(() => SceneManager.LoadScene("Field"), 0.5f);
    }
}
