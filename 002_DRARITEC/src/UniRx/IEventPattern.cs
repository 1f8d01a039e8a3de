/*
 * Pairs a typed Sender with typed EventArgs, both read-only.
 */
namespace UniRx
{
    public interface IEventPattern<TSender, TEventArgs>
    {
        TSender Sender { get; }
        TEventArgs EventArgs { get; }
    }
}
