/*
 * Publishes a message of any type and returns an observable of Unit.
 */
namespace UniRx
{
    public interface IAsyncMessagePublisher
    {
        IObservable<Unit> PublishAsync<T>(T message);
    }
}
