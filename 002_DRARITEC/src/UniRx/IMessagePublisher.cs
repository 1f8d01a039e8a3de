/*
 * Publishes a message of any type T and returns nothing.
 */
namespace UniRx
{
    public interface IMessagePublisher
    {
        void Publish<T>(T message);
    }
}
