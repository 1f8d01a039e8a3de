/*
 * Chainable helpers for INetworkTask. IsFailed tests for finished without success. The
 * RetryIfFailed and LogNRetry overloads wrap a task in AutoRetryTask, retrying either forever or a
 * set number of times, and LogNRetry also logs each failure with the given message.
 */
using DRARITEC.GameNetwork;

namespace DRARITEC.GameServer.Client
{
    public static class TaskExtensions
    {
        public static bool IsFailed(this INetworkTask task)
        {
            // A task that is still running is not failed.
            return task.Finished && !task.Success;
        }

        public static INetworkTask RetryIfFailed(this INetworkTask task)
        {
            return new AutoRetryTask(task);
        }

        public static INetworkTask RetryIfFailed(this INetworkTask task, int times)
        {
            return new AutoRetryTask(task, times);
        }

        public static INetworkTask LogNRetry(this INetworkTask task, string message)
        {
            return new AutoRetryTask(task, AutoRetryTask.Infinity, message);
        }

        public static INetworkTask LogNRetry(this INetworkTask task, int times, string message)
        {
            return new AutoRetryTask(task, times, message);
        }
    }
}
