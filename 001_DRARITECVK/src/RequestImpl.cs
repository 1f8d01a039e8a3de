/*
 * Tracks whether an asynchronous request has finished and succeeded, and calls subscribers when it
 * finishes; a callback subscribed after completion is called immediately.
 */
using System;

namespace DRARITEC.VK
{
    internal class RequestImpl : IRequest
    {
        public bool Success { get; private set; }

        public bool Finished { get; private set; }

        public VKError Error { get; private set; }

        event Action<IRequest> _eventFinished;

        public void Subscribe(Action<IRequest> callback)
        {
            _eventFinished += callback;
            if (Finished) {
                callback(this);
            }
        }

        protected virtual void Finish(bool success = true, VKError error = null)
        {
            // State is set before firing, so callbacks read the final Success and Error.
            Finished = true;
            Success = success;
            Error = error;

            FireEventFinished();
        }

        protected virtual void FireEventFinished()
        {
            if (_eventFinished != null) {
                _eventFinished(this);
            }
        }
    }
}
