using System;

namespace UniRx
{
    /// <summary>Simple interface for providing streaming data of type T.</summary>
    /// <remarks>See the <see href="http://go.microsoft.com/fwlink/p/?linkid=205219">observer design pattern</see>.</remarks>
    /// <typeparam name="TSource">The type of the data being observed.</typeparam>
    /// <typeparam name="TResult">The result type.</typeparam>
    public interface IObserver<TValue, TResult>
    {
        /// <summary>
        /// Each callback returns TResult, unlike IObserver&lt;T&gt;, whose callbacks return void.
        /// </summary>
        TResult OnNext(TValue value);
        TResult OnError(Exception exception);
        TResult OnCompleted();
    }
}
