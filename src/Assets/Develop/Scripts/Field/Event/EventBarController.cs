/*
 * Plays the event bar's appear or disappear animation and calls the given action once the
 * animation on layer 0 finishes. IsBarAppearing flips as soon as a call is made, before the
 * animation ends, and EventExecutor reads it to decide whether to show or hide the bar.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Field.Event
{
    public class EventBarController : MonoBehaviour
    {
        [SerializeField]
        private Animator barAnimator;

        public bool IsBarAppearing { get; private set; } = false;

        int appearHash = Animator.StringToHash("SceneEventBarAppair");
        int disappearHash = Animator.StringToHash("SceneEventBarDisappear");


        public void Appaer(Action afterAction)
        {
            IsBarAppearing = true;
            StartCoroutine(AppairCoroutine(afterAction));
        }

        public void Disappear(Action afterAction)
        {
            IsBarAppearing = false;
            StartCoroutine(DisappearCoroutine(afterAction));
        }

        IEnumerator AppairCoroutine(Action afterAction)
        {
            barAnimator.Play(appearHash);
            // Waits one frame so the state set by Play is active before layer 0 is checked.
            yield return null;
            yield return new WaitForAnimation(barAnimator, 0);
            afterAction?.Invoke();
        }

        IEnumerator DisappearCoroutine(Action afterAction)
        {
            barAnimator.Play(disappearHash);
            yield return null;
            yield return new WaitForAnimation(barAnimator,0);
            afterAction?.Invoke();
        }
    }
}
