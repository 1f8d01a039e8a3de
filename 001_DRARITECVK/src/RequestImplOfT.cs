/*
 * Adds a typed result to a request and keeps typed subscribers in their own event, separate from
 * the untyped ones.
 */
using System;

namespace DRARITEC.VK
{
    internal class RequestImpl<T> : RequestImpl, IRequest<T>
    {
        public T Result { get; private set; }

        event Action<IRequest<T>> _eventFinished;

        public new void Subscribe(Action<IRequest<T>> callback)
        {
            _eventFinished += callback;
            if(Finished) {
                callback(this);
            }
        }

        protected virtual void Finish(T result, VKError error = null)
        {
            Result = result;
            // Success comes from the error: Finish(value) gives Success true, and Finish(value,
            // someError) gives false.
            base.Finish(error == null, error);
        }

        protected override void FireEventFinished()
        {
            // Untyped subscribers run first, then typed ones.
            base.FireEventFinished();
            if (_eventFinished != null)
            {
                _eventFinished(this);
            }
        }
    }
}
