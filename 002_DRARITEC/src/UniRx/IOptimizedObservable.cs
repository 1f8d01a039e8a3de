/*
 * Adds a bool query, IsRequiredSubscribeOnCurrentThread, to the UniRx IObservable.
 */
using System;

namespace UniRx
{
    public interface IOptimizedObservable<T> : IObservable<T>
    {
        bool IsRequiredSubscribeOnCurrentThread();
    }
}
