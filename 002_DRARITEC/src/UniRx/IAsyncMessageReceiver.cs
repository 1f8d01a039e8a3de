/*
 * Subscribe<T> takes a handler that returns IObservable<Unit> and gives back an IDisposable.
 */
using System;

namespace UniRx
{
    public interface IAsyncMessageReceiver
    {
        IDisposable Subscribe<T>(Func<T, IObservable<Unit>> asyncMessageReceiver);
    }
}
