using System;

namespace UniRx
{
    /// <summary>Simple interface for providing streaming data of type T.</summary>
    /// <remarks>See the <see href="http://go.microsoft.com/fwlink/p/?linkid=205219">observer design pattern</see>.</remarks>
    /// <typeparam name="T">The type of the data being observed.</typeparam>
    public interface IObserver<T>
    {
        void OnCompleted();
        void OnError(Exception error);
        void OnNext(T value);
    }
}
