/*
 * Shows each non-empty field log in a popup that hides itself two seconds after its text finishes
 * displaying, and hides it at once when the field leaves its default state. Both paths share one
 * pending close subscription, and each cancels it first.
 */
using System;
using System.Collections;
using UniRx;
using UnityEngine;

namespace Field
{
    public class FieldLogDrawer
    {
        public FieldLogDrawer(TextStepDisplay display, GameObject window, IObservable<string> onGenerateLog, IObservable<FieldState> onChangeState)
        {
            this.window = window;
            onGenerateLog
                .Where(text => text != "")
                .Subscribe(text =>
                {
                    // Cancels a close timer left from an earlier log, so it cannot hide the window
                    // while this new text is showing.
                    Dispose();
                    window.SetActive(true);
                    // The log's last two characters are dropped before display.
                    display.SetUp(text.Remove(text.Length - 2, 2), "", "", () =>
                    {
                        coroutineSubscribe = Observable.FromCoroutine(CloseWindowCoroutine).Subscribe(_ => { });
                    });
                });
            onChangeState
                .Where(state => state != FieldState.Default)
                .Subscribe(_ =>
                {
                    display.RemoveAll();
                    window.SetActive(false);
                    Dispose();
                });
        }
        private IEnumerator CloseWindowCoroutine()
        {
            yield return new WaitForSeconds(2);
            window.SetActive(false);
        }
        private void Dispose()
        {
            if (coroutineSubscribe == null) { return; }
            coroutineSubscribe.Dispose();
            coroutineSubscribe = null;
        }
        private GameObject window;
        private IDisposable coroutineSubscribe;
    }
}
