/*
 * Routes input in the field's default state: axis values steer the player mover, the decision
 * button triggers the event executor's access, and the cancel button opens the field menu with a
 * sound, but only while FlagUtility reports items as usable.
 */
namespace Field
{
    /// <summary>
    /// フィールド通常状態のキー入力制御
    /// </summary>
    public class FieldDefaultController : InputControll
    {
        public FieldDefaultController(PlayerMover playerMover, Event.EventExecutor eventExecutor, PlayerFieldMenuManager menuManager)
        {
            this.playerMover = playerMover;
            this.eventExecutor = eventExecutor;
            this.menuManager = menuManager;
        }

        public override void ChangeHorizontalAxis(float value)
        {
            playerMover.UpdateHorizontalIntensity(value);
        }
        public override void ChangeVerticalAxis(float value)
        {
            playerMover.UpdateVerticalIntensity(value);
        }
        public override void DicisionButtonDown()
        {
            eventExecutor.Access();
        }
        public override void CancelButtonDown()
        {
            // When the flag is off, cancel does nothing, so neither the sound nor the menu
            // happens.
            if (!FlagUtility.IsUsableItem) { return; }
            SingletonMonoBehaviour<SoundEffectPlayer>.Instance.DefaultPlay("Accessible", 1f);
            menuManager.InitialOpen();
        }
        private PlayerMover playerMover;
        private Event.EventExecutor eventExecutor;
        private PlayerFieldMenuManager menuManager;
    }
}
