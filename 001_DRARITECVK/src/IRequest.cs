using System;

namespace DRARITEC.VK
{
    /// <summary>
    /// An SDK call whose outcome arrives later; Subscribe runs the callback at once when the
    /// request has already finished.
    /// </summary>
    public interface IRequest
    {
        bool Success { get; }

        bool Finished { get; }

        VKError Error { get; }

        void Subscribe(Action<IRequest> callback);
    }

    /// <summary>
    /// A request that also carries a typed result; Result is set only when the call succeeded.
    /// </summary>
    public interface IRequest<T> : IRequest
    {
        T Result { get; }

        void Subscribe(Action<IRequest<T>> callback);
    }
}
