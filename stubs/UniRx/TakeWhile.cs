// Stand-in for UniRx's TakeWhile operator: passes values on while the predicate holds; the first value that fails it ends the stream and its subscription to the source.
using System;

namespace UniRx
{
    public static class ObservableOperators
    {
        public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return new TakeWhileObservable<T>(source, predicate);
        }
    }

    class TakeWhileObservable<T> : IObservable<T>
    {
        readonly IObservable<T> source;
        readonly Func<T, bool> predicate;

        public TakeWhileObservable(IObservable<T> source, Func<T, bool> predicate)
        {
            this.source = source;
            this.predicate = predicate;
        }

        /// <summary>Subscribes to the source; disposing the answer ends it, as the first failing value does.</summary>
        public IDisposable Subscribe(IObserver<T> observer)
        {
            IDisposable upstream = null;
            bool ended = false;
            upstream = source.Subscribe(new ActionObserver<T>(value =>
            {
                if (ended) return;
                if (predicate(value))
                {
                    observer.OnNext(value);
                    return;
                }
                ended = true;
                upstream?.Dispose();
                observer.OnCompleted();
            }));
            if (ended) upstream.Dispose();
            return upstream;
        }
    }
}
