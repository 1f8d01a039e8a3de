/*
 * Returns an observable stream of messages of a given type T.
 */
namespace UniRx
{
    public interface IMessageReceiver
    {
        IObservable<T> Receive<T>();
    }
}
