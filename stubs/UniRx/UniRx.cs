// Stand-in for UniRx (neuecc/UniRx): Unit, Subject<T>, ReactiveProperty<T> and the operators the game calls,
// handing on to System.Reactive's subjects and operators. System.Reactive's types stay out of the public surface
// (wrapped, not derived), so its Subscribe extensions never meet these. Delay and FromCoroutine run on the
// engine's frame loop in game time, as UniRx's main-thread scheduler does, never on another thread.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rx = System.Reactive;

namespace UniRx
{
    [Serializable]
    public struct Unit : IEquatable<Unit>
    {
        public static Unit Default => default;
        public bool Equals(Unit other) => true;
        public override bool Equals(object obj) => obj is Unit;
        public override int GetHashCode() => 0;
        public override string ToString() => "()";
    }

    public class Subject<T> : IObserver<T>, IObservable<T>, IDisposable
    {
        readonly Rx.Subjects.Subject<T> inner = new();

        public void OnNext(T value) => inner.OnNext(value);
        public void OnError(Exception error) => inner.OnError(error);
        public void OnCompleted() => inner.OnCompleted();
        public IDisposable Subscribe(IObserver<T> observer) => inner.Subscribe(observer);
        public void Dispose() => inner.Dispose();
    }

    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }
    }

    // Subscribers get the current value at once, then each change (setting an equal value notifies no one).
    public class ReactiveProperty<T> : IReadOnlyReactiveProperty<T>, IDisposable
    {
        T value;
        readonly Rx.Subjects.Subject<T> changed = new();

        public ReactiveProperty() { }
        public ReactiveProperty(T initialValue) { value = initialValue; }

        public T Value
        {
            get => value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
                this.value = value;
                changed.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observer.OnNext(value);
            return changed.Subscribe(observer);
        }

        public void Dispose() => changed.OnCompleted();
        public override string ToString() => value?.ToString() ?? "null";
    }

    public class Vector2ReactiveProperty : ReactiveProperty<Vector2>
    {
        public Vector2ReactiveProperty() { }
        public Vector2ReactiveProperty(Vector2 initialValue) : base(initialValue) { }
    }

    public static class Observable
    {
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) =>
            Rx.Linq.Observable.Where(source, predicate);

        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector) =>
            Rx.Linq.Observable.Select(source, selector);

        public static IDisposable Subscribe<T>(this IObservable<T> source) =>
            System.ObservableExtensions.Subscribe(source);

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) =>
            System.ObservableExtensions.Subscribe(source, onNext);

        // Each notification (and the completion) is passed on once dueTime of scaled game time has passed,
        // counted from the frame after it came; errors pass at once. Disposing drops what is still pending.
        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime) =>
            Rx.Linq.Observable.Create<T>(observer =>
            {
                var cancel = new Rx.Disposables.BooleanDisposable();
                void After(Action action)
                {
                    double elapsed = -1;
                    FrameTasks.Add(() =>
                    {
                        if (cancel.IsDisposed) return true;
                        elapsed = elapsed < 0 ? 0 : elapsed + Time.deltaTime;
                        if (elapsed < dueTime.TotalSeconds) return false;
                        action();
                        return true;
                    });
                }
                var subscription = source.Subscribe(new Rx.AnonymousObserver<T>(
                    v => After(() => observer.OnNext(v)),
                    observer.OnError,
                    () => After(observer.OnCompleted)));
                return new Rx.Disposables.CompositeDisposable(subscription, cancel);
            });

        // Runs the coroutine on the engine (no object owns it, so a scene load doesn't stop it); publishes
        // Unit once it ends, then completes. Disposing the subscription stops it at its next step.
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine) =>
            Rx.Linq.Observable.Create<Unit>(observer =>
            {
                var cancel = new Rx.Disposables.BooleanDisposable();
                Engine.StartCoroutine(Run(coroutine(), observer, cancel));
                return cancel;
            });

        static IEnumerator Run(IEnumerator routine, IObserver<Unit> observer, Rx.Disposables.BooleanDisposable cancel)
        {
            while (!cancel.IsDisposed && routine.MoveNext()) yield return routine.Current;
            if (cancel.IsDisposed) yield break;
            observer.OnNext(Unit.Default);
            observer.OnCompleted();
        }
    }
}
