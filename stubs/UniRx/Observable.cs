// Stand-in for UniRx: per-frame observables (EveryUpdate, ObserveEveryValueChanged), Subscribe, AddTo and CompositeDisposable, ticked once a frame by a hidden dispatcher object.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    /// <summary>The hidden object whose Update ticks every frame-driven stream, made on first use.</summary>
    public class MainThreadDispatcher : MonoBehaviour
    {
        static MainThreadDispatcher instance;
        readonly List<Func<bool>> ticks = new List<Func<bool>>();

        /// <summary>Runs tick once every frame from the next Update on, until it answers false.</summary>
        internal static void EveryFrame(Func<bool> tick)
        {
            if (instance == null)
            {
                var go = new GameObject("MainThreadDispatcher");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<MainThreadDispatcher>();
            }
            instance.ticks.Add(tick);
        }

        void Update()
        {
            foreach (Func<bool> tick in ticks.ToArray())
            {
                if (!tick())
                {
                    ticks.Remove(tick);
                }
            }
        }
    }

    /// <summary>A stream that pushes to its observer on each frame's tick while subscribed.</summary>
    class FrameObservable<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, Func<bool>> start;

        public FrameObservable(Func<IObserver<T>, Func<bool>> start) { this.start = start; }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            var subscription = new Subscription();
            Func<bool> tick = start(observer);
            MainThreadDispatcher.EveryFrame(() => !subscription.disposed && tick());
            return subscription;
        }
    }

    class Subscription : IDisposable
    {
        public bool disposed;

        public void Dispose() { disposed = true; }
    }

    class ActionObserver<T> : IObserver<T>
    {
        readonly Action<T> onNext;

        public ActionObserver(Action<T> onNext) { this.onNext = onNext; }

        public void OnNext(T value) { onNext(value); }
        public void OnError(Exception error) { throw error; }
        public void OnCompleted() { }
    }

    public static class Observable
    {
        /// <summary>Pushes the frame count on every frame.</summary>
        public static IObservable<long> EveryUpdate()
        {
            return new FrameObservable<long>(observer => () => { observer.OnNext(Time.frameCount); return true; });
        }
    }

    public static class ObserveExtensions
    {
        /// <summary>Pushes the selected value at once, then on every frame where it differs from the last one pushed; it ends when source, a Unity object, is destroyed.</summary>
        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> propertySelector) where TSource : class
        {
            return new FrameObservable<TProperty>(observer =>
            {
                TProperty last = propertySelector(source);
                observer.OnNext(last);
                return () =>
                {
                    if (source is UnityEngine.Object unityObject && unityObject == null)
                    {
                        observer.OnCompleted();
                        return false;
                    }
                    TProperty current = propertySelector(source);
                    if (!EqualityComparer<TProperty>.Default.Equals(current, last))
                    {
                        last = current;
                        observer.OnNext(current);
                    }
                    return true;
                };
            });
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new ActionObserver<T>(onNext));
        }
    }

    public static class DisposableExtensions
    {
        /// <summary>Ends the subscription when the container is cleared or disposed.</summary>
        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }

        /// <summary>Ends the subscription when the component's object is destroyed.</summary>
        public static T AddTo<T>(this T disposable, Component gameObjectComponent) where T : IDisposable
        {
            MainThreadDispatcher.EveryFrame(() =>
            {
                if (gameObjectComponent == null)
                {
                    disposable.Dispose();
                    return false;
                }
                return true;
            });
            return disposable;
        }
    }

    /// <summary>A set of subscriptions ended together: Clear ends and forgets them.</summary>
    public class CompositeDisposable : ICollection<IDisposable>, IDisposable
    {
        readonly List<IDisposable> disposables = new List<IDisposable>();

        public int Count { get { return disposables.Count; } }
        public bool IsReadOnly { get { return false; } }

        public void Add(IDisposable item) { disposables.Add(item); }

        public void Clear()
        {
            IDisposable[] ended = disposables.ToArray();
            disposables.Clear();
            foreach (IDisposable d in ended)
            {
                d.Dispose();
            }
        }

        public void Dispose() { Clear(); }

        public bool Contains(IDisposable item) { return disposables.Contains(item); }
        public void CopyTo(IDisposable[] array, int arrayIndex) { disposables.CopyTo(array, arrayIndex); }
        public bool Remove(IDisposable item) { return disposables.Remove(item); }
        public IEnumerator<IDisposable> GetEnumerator() { return disposables.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
