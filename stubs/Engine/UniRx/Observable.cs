// Stands in for UniRx: Observable.Start on the thread pool and ObserveOnMainThread through the engine's main loop (System.Reactive underneath; Subscribe comes from System.ObservableExtensions).
using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<T> Start<T>(Func<T> function)
        {
            return Rx.Create<T>(observer =>
            {
                // The background count ends only after the result is handed on, so the host keeps waiting for it.
                EngineHost.BeginBackground();
                Task.Run(() =>
                {
                    try
                    {
                        T value;
                        try
                        {
                            value = function();
                        }
                        catch (Exception error)
                        {
                            observer.OnError(error);
                            return;
                        }
                        observer.OnNext(value);
                        observer.OnCompleted();
                    }
                    finally
                    {
                        EngineHost.EndBackground();
                    }
                });
                return Disposable.Empty;
            });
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
