/*
 * Each frame while the field is in its default state, this picks the nearest prop that reports
 * itself accessible from the player's position and exposes it as CurrentAccessibleProp, which
 * EventExecutor.Access reads. Initialize must run first; until a state change to Default arrives,
 * no check runs. A change of target is detected by reference, and the accessible sound plays only
 * if the new target is reachable.
 */
using UniRx;
using UnityEngine;

namespace Field.Event
{
    public class AccesibleEventChecker : MonoBehaviour
    {
        private PlayerFieldData playerFieldData = null;

        [SerializeField]
        private float accesibleDistance;

        private AccesiblePropProvider eventPropProvider;

        /// <summary>
        /// Stays false until the first state notification and turns false for any state but
        /// Default, which freezes CurrentAccessibleProp at its last value.
        /// </summary>
        private bool isCheckable;

        public IAccessibleProp CurrentAccessibleProp { get; private set; } = new NullEventProp();

        public void Initialize(PlayerFieldData playerFieldData,AccesiblePropProvider eventPropProvider,FieldStateManager stateManager)
        {
            this.playerFieldData = playerFieldData;
            this.eventPropProvider = eventPropProvider;
            stateManager.OnStateChange.Subscribe(state =>{
                isCheckable = state == FieldState.Default;
            });
        }

        private void Update()
        {
            if (!isCheckable) return;

            IAccessibleProp closestProp = nullProp;
            float closestDistance = float.MaxValue;
            foreach (var prop in eventPropProvider.EventProps)
            {
                if (prop.IsAccessible(playerFieldData.Position))
                {
                    var distance = prop.Distance(playerFieldData.Position);
                    // Ties go to the later prop: with two props both at distance 2, the second
                    // replaces the first because 2 > 2 is false.
                    if(!(distance > closestDistance))
                    {
                        closestProp = prop;
                        closestDistance = distance;
                    }
                }
            }
            TargetChange(closestProp);
        }
        /// <summary>
        /// This is a separate NullEventProp from nullProp, so the first frame with nothing
        /// accessible still counts as a change and sets CurrentAccessibleProp to nullProp.
        /// </summary>
        private IAccessibleProp beforeAccesibleProp = new NullEventProp();
        private NullEventProp nullProp = new NullEventProp();

        private void TargetChange(IAccessibleProp currentTarget)
        {
            if (beforeAccesibleProp != currentTarget)
            {
                CurrentAccessibleProp = currentTarget;
                beforeAccesibleProp = currentTarget;
                if (!currentTarget.IsAccessible(playerFieldData.Position)) return;
                SingletonMonoBehaviour<SoundEffectPlayer>.Instance.DefaultPlay("Accessible",1);
            }
        }
    }
}
