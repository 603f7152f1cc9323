// Stand-in for DOTween (DG.Tweening): AudioSource.DOFade, a tween stepped once a frame in scaled game time that
// moves the volume linearly from its value at the tween's first step to endValue over duration, then calls
// OnComplete. A tween whose target is destroyed is dropped, as DOTween's safe mode does.
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public sealed class Tweener
    {
        internal TweenCallback onComplete;

        internal static Tweener Start(Object target, float duration, System.Func<float> getter, System.Action<float> setter, float endValue)
        {
            var tween = new Tweener();
            float from = 0, elapsed = -1;
            FrameTasks.Add(() =>
            {
                if (target == null) return true;
                if (elapsed < 0) { from = getter(); elapsed = 0; }
                elapsed += Time.deltaTime;
                var done = elapsed >= duration;
                setter(done ? endValue : Mathf.Lerp(from, endValue, elapsed / duration));
                if (done) tween.onComplete?.Invoke();
                return done;
            });
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this AudioSource target, float endValue, float duration) =>
            Tweener.Start(target, duration, () => target.volume, v => target.volume = v, endValue);
    }

    public static class TweenSettingsExtensions
    {
        public static Tweener OnComplete(this Tweener t, TweenCallback action)
        {
            t.onComplete = action;
            return t;
        }
    }
}
