/*
 * Wraps another network task and retries it after failures, so that its own subscribers hear of
 * one final outcome only. When the wrapped task reports a failure, the wrapper logs a warning if a
 * message was given and then calls Retry on that task while the retry budget allows. Its own
 * finish event fires only on success or when the budget runs out. Success, ErrorMessage and Result
 * are read straight from the wrapped task, and a callback that subscribes after the finish event
 * has fired is called at once.
 */
using System;
using DRARITEC.GameNetwork;
using UnityEngine;

namespace DRARITEC.GameServer.Client
{
    class AutoRetryTask : INetworkTask
    {
        /// <summary>
        /// Retry count that is never decremented, so failures are retried without limit and only a
        /// success ends the task.
        /// </summary>
        public const int Infinity = -1;

        private readonly INetworkTask _task;
        private Action<INetworkTask> _eventFinished;
        private bool _eventFinishedFired;

        /// <summary>
        /// Retries still allowed. For example, 2 allows three attempts: two failures each use one
        /// retry, and the third failure fires the finish event.
        /// </summary>
        private int _retryCount;
        private string _message;
        
        public AutoRetryTask(INetworkTask task, int retryCount, string message)
        {
            _task = task;

            _message = message;

            _retryCount = retryCount;

            // Subscribing comes last because the wrapped task may call back immediately, as
            // NetworkTask does when it has already finished, and the handler needs _message and
            // _retryCount already set.
            _task.Subscribe(OnInternalTaskFinished);
        }

        public AutoRetryTask(INetworkTask task, int retryCount)
            : this(task, retryCount, null)
        { }

        public AutoRetryTask(INetworkTask task)
            : this(task, Infinity)
        { }

        public bool Finished
        {
            // True once the final outcome has been reported; with Infinity only success does that.
            get { return _task.Success || _eventFinishedFired; }
        }

        public bool Success
        {
            get { return _task.Success; }
        }

        public string ErrorMessage
        {
            get { return _task.ErrorMessage; }
        }

        public Message Result
        {
            get { return _task.Result; }
        }

        public void Retry()
        {
        }

        public void Retry(float timeout)
        {
        }

        public INetworkTask Subscribe(Action<INetworkTask> callback)
        {
            _eventFinished += callback;

            // A late subscriber is called at once, because the finish event will not fire again.
            if (_eventFinishedFired)
            {
                callback(this);
            }

            return this;
        }

        private void OnInternalTaskFinished(INetworkTask task)
        {
            if (!task.Success)
            {
                if (_message != null)
                {
                    // Logged on every failed attempt, including the last one.
                    Debug.LogWarning(_message + Environment.NewLine + task.ErrorMessage);
                }

                if (_retryCount == Infinity)
                {
                    // On NetworkTask, Retry() waits 30 seconds before it reconnects.
                    task.Retry();
                    return;
                }

                if (_retryCount > 0)
                {
                    --_retryCount;
                    task.Retry();
                    return;
                }
            }

            // Reached on success, when the count is 0, or when the count is any negative value
            // other than Infinity.
            FireEventFinished();
        }

        private void FireEventFinished()
        {
            // The flag is set before the handlers run, so a handler that subscribes again during
            // the event is also called at once.
            _eventFinishedFired = true;
            if (_eventFinished != null)
            {
                _eventFinished(this);
            }
        }
    }
}
