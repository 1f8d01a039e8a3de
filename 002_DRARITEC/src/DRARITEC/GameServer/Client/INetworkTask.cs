/*
 * Handle for an asynchronous server call: completion state, result message, retry and a completion
 * callback.
 */
using System;

namespace DRARITEC.GameServer.Client
{
    public interface INetworkTask
    {
        bool Finished { get; }
        bool Success { get; }
        string ErrorMessage { get; }

        GameNetwork.Message Result { get; }

        void Retry();
        void Retry(float timeout);
        INetworkTask Subscribe(Action<INetworkTask> callback);
    }
}
