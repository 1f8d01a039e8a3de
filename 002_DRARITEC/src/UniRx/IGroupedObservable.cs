/*
 * An observable of TElement that carries a read-only Key of type TKey.
 */
using System;

namespace UniRx
{
    public interface IGroupedObservable<TKey, TElement> : IObservable<TElement>
    {
        TKey Key { get; }
    }
}
