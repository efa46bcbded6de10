// Stands in for UniRx: Observable.Start on the thread pool and ObserveOnMainThread through the engine's main loop (System.Reactive underneath; Subscribe comes from System.ObservableExtensions).
using System;
using System.Reactive.Concurrency;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<T> Start<T>(Func<T> function)
        {
            EngineHost.BeginBackground();
            return Rx.Start(() =>
            {
                try
                {
                    return function();
                }
                finally
                {
                    EngineHost.EndBackground();
                }
            }, TaskPoolScheduler.Default);
        }

        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source)
        {
            return Rx.Create<T>(observer =>
            {
                int generation = EngineHost.Generation;
                return source.Subscribe(
                    value => EngineHost.Post(() => observer.OnNext(value), generation),
                    error => EngineHost.Post(() => observer.OnError(error), generation),
                    () => EngineHost.Post(observer.OnCompleted, generation));
            });
        }
    }
}
