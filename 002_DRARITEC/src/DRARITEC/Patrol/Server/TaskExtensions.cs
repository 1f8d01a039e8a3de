/*
 * Runs an AsyncNetworkTask through the TaskManager singleton and moves its results onto Unity's
 * main thread, so subscribers may touch scene objects.
 */
using UniRx;

namespace DRARITEC.Patrol.Server
{
	public static class TaskExtensions
	{
		public static IObservable<Model.ServerModel.Package> ExecuteAsyncTask(this AsyncNetworkTask task)
		{
			return TaskManager.TaskManagerInstance
				.StartAsync(task).ObserveOnMainThread();
		}

		public static IObservable<Model.ServerModel.Package> ExecuteAsyncTaskWithDelay(this AsyncNetworkTask task, float time)
		{
			return TaskManager.TaskManagerInstance
				.StartAsyncWithDelay(task, time).ObserveOnMainThread();
		}
	}
}
