/*
 * A persistent singleton that gates and launches every server task and drives the registration
 * loop at startup. Start checks the stored user id: with no id it registers, and with one it
 * authenticates. Only a successful authentication sets the static flag that lets package types
 * other than authentication and registration run. Each state is handled 10 seconds after it is
 * reported, so failures retry at that pace.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace DRARITEC.Patrol.Server
{
	public class TaskManager : MonoBehaviour
	{
		public static event Action OnInited = delegate { };
		[SerializeField]
		private string _ip;

		[SerializeField]
		private int _port;

		/// <summary>
		/// Set in Awake and read by TaskExtensions, which needs it set before any task runs.
		/// </summary>
		public static TaskManager TaskManagerInstance;

		public List<UniRx.IObservable<Model.ServerModel.Package>> UnirxTasks = new List<UniRx.IObservable<Model.ServerModel.Package>>();

		private IDisposable _retryTask;

		/// <summary>
		/// Static and only ever set to true, so one successful authentication unlocks all package
		/// types for the rest of the session.
		/// </summary>
		private static bool _canStartTask;

		void Awake()
		{
			DontDestroyOnLoad(gameObject);
			TaskManagerInstance = this;
			OnInited();
		}

		private void Start()
		{
			CheckUserRegistration();
		}


		private void CheckUserRegistration()
		{
			CheckUserRegistrationState()
				.Delay(TimeSpan.FromSeconds(10))
				.Subscribe(state =>
				{
					// Fresh install example: having no id gives NotRegistrate, registration stores
					// a new id, the recheck authenticates that id, and the final pass saves
					// session data.
					switch (state)
					{
						case RegistrationState.Registrated:
							Debug.Log("Registrated");
							SaveSessionData();
							break;
						case RegistrationState.NotRegistrate:
							Debug.Log("NotRegistrate");
							RegistrationTask();
							break;
						case RegistrationState.ServerDbError:
							Debug.LogError("ServerDbError");
							RegistrationTask();
							break;
						// A connection error keeps the stored id and simply checks again.
						case RegistrationState.ServerConnectError:
							Debug.LogError("ServerConnectError");
							CheckUserRegistration();
							break;
					}
				});
		}

		private UniRx.IObservable<RegistrationState> CheckUserRegistrationState()
		{
			return Observable.Create<RegistrationState>(observer =>
			{
				if (string.IsNullOrEmpty(SharedState.UserId))
				{
					observer.OnNext(RegistrationState.NotRegistrate);
					observer.OnCompleted();
					// Returning Disposable.Empty means that disposing the outer subscription does
					// not cancel the request. The inner subscription is tied to this component's
					// lifetime instead.
					return Disposable.Empty;
				}

				var authPackage = new Model.ServerModel.Package
				{
					PackageType = Model.ServerModel.PackageType.UserAuthentication,
					Data = new List<object> { SharedState.UserId }
				};

				IDisposable subscribe = new AsyncNetworkTask(authPackage).ExecuteAsyncTask()
					.DoOnError(exception =>
					{
						Debug.Log("On Error");
						observer.OnNext(RegistrationState.ServerConnectError);
						observer.OnCompleted();
					})
					.Subscribe(authP =>
					{
						if (authP.PackageType == Model.ServerModel.PackageType.Succed)
						{
							observer.OnNext(RegistrationState.Registrated);
							observer.OnCompleted();
							_canStartTask = true;
						}

						if (authP.PackageType != Model.ServerModel.PackageType.Succed)
						{
							// A refused id is erased, so registration produces a new id rather
							// than reusing the old one.
							SharedState.UserId = string.Empty;
							observer.OnNext(RegistrationState.ServerDbError);
							observer.OnCompleted();
						}
					});

				subscribe.AddTo(this);
				return Disposable.Empty;
			});
		}

		private void RegistrationTask()
		{
			var regPackage = new Model.ServerModel.Package
			{
				PackageType = Model.ServerModel.PackageType.UserRegestration
			};
			var task = new AsyncNetworkTask(regPackage);
			// Subscription is postponed by 10 seconds. An error restarts the whole check, which
			// leads back here when no id is stored.
			_retryTask = task.ExecuteAsyncTaskWithDelay(10)
				.DoOnError(exception =>
				{
					CheckUserRegistration();
				})
				.Subscribe(package =>
				{
					var id = package.Data[0].ToString();
					SharedState.UserId = id;
					// _retryTask is already assigned here, because the delayed subscription lets
					// Subscribe return first.
					_retryTask.Dispose();
					Debug.Log("User id: " + id);
					CheckUserRegistration();
				});
			_retryTask.AddTo(this);
		}

		private void SaveSessionData()
		{
			var package = new Model.ServerModel.Package
			{
				PackageType = Model.ServerModel.PackageType.SaveSessionData,
				Data = new List<object> { new Model.ServerModel.UserSessionData { UserId = SharedState.UserId, LastSessionTime = DateTime.UtcNow }  }
			};
			var task = new AsyncNetworkTask(package);
			task.ExecuteAsyncTask().Subscribe();
		}

		public UniRx.IObservable<Model.ServerModel.Package> StartAsync(AsyncNetworkTask task)
		{

			// A refused task returns an error observable instead of running, so subscribers see
			// the refusal through their error path.
			if (!CanStartTask(task))
			{
				return Observable.Throw<Model.ServerModel.Package>(new Exception("Нет подключения к серверу"));
			}

			Debug.Log("Task start  " + task.Type);
			// Observable.Start runs the blocking task.Start on its scheduler, using the serialized
			// ip and port.
			var observable = Observable.Start(() => task.Start(_ip, _port));

			return observable;
		}

		public UniRx.IObservable<Model.ServerModel.Package> StartAsyncWithTimeOut(AsyncNetworkTask task, float timeout)
		{
			if (!CanStartTask(task))
			{
				return Observable.Throw<Model.ServerModel.Package>(new Exception("Нет подключения к серверу"));
			}

			Debug.Log("Task start timeout" + task.Type);
			var observable = Observable.Start(() => task.Start(_ip, _port))
				.DoOnCompleted(task.Disconnect)
				.Timeout(TimeSpan.FromSeconds(timeout));

			return observable;
		}

		public UniRx.IObservable<Model.ServerModel.Package> StartAsyncWithDelay(AsyncNetworkTask task, float repeat)
		{
			if (!CanStartTask(task))
			{
				return Observable.Throw<Model.ServerModel.Package>(new Exception("Нет подключения к серверу"));
			}

			Debug.Log("Task start repeat " + task.Type);
			var observable = Observable.Start(() => task.Start(_ip, _port))
				.DelaySubscription(TimeSpan.FromSeconds(repeat));

			return observable;
		}

		private static bool CanStartTask(AsyncNetworkTask task)
		{
			// Authentication and registration are always allowed, because they are the tasks that
			// set the flag.
			return PackageTypes.Contains(task.Type) || _canStartTask;
		}

		#region Settings

		private static readonly List<Model.ServerModel.PackageType> PackageTypes =
			new List<Model.ServerModel.PackageType>()
			{
				Model.ServerModel.PackageType.UserAuthentication,
				Model.ServerModel.PackageType.UserRegestration
			};

		#endregion
	}
}
