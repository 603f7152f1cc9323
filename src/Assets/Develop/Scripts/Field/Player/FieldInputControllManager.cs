/*
 * Maps each field state to an input controller and, on every state change, hands the matching
 * controller to the input receiver. Stay and Cut get NullInputControll instances, Default gets a
 * controller built from the mover, the event executor and the menu manager, Talk gets one built on
 * the talk progressor, and Menu uses the controller passed in. Initialize must run before states
 * change.
 */
using Field.Event;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Field
{
    public class FieldInputControllManager : MonoBehaviour
    {
        [SerializeField]
        private InputReceiver receiver;
        [SerializeField]
        private PlayerMover playerMover;
        [SerializeField]
        private EventExecutor eventExecutor;
        [SerializeField]
        private Field.Event.Talk.TalkEventProgressor talkEventProgressor;

        public void Initialize(FieldStateManager stateManager, MenuController menuController, PlayerFieldMenuManager menuManager)
        {
            var controlls = new Dictionary<FieldState, InputControll>();
            NullInputControll stayController = new NullInputControll();
            controlls.Add(FieldState.Stay, stayController);

            FieldDefaultController fieldController = new FieldDefaultController(playerMover,eventExecutor,menuManager);
            controlls.Add(FieldState.Default, fieldController);

            Field.Event.Talk.TalkProgressController talkController = new Field.Event.Talk.TalkProgressController(talkEventProgressor);
            controlls.Add(FieldState.Talk, talkController);

            controlls.Add(FieldState.Menu, menuController);


            NullInputControll cutController = new NullInputControll();
            controlls.Add(FieldState.Cut, cutController);

            stateManager.OnStateChange.Subscribe((state) =>
            {
                // A state without an entry leaves the receiver's current controller in place.
                if (!controlls.ContainsKey(state)) return;
                receiver.SetInputControll(controlls[state]);
            });
        }
    }
}
