// Stand-in for UniRx: the observable factories and operators the game's server code uses.
using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using UnityEngine;

namespace UniRx
{
	public static class Observable
	{
		public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe)
		{
			return new AnonymousObservable<T>(subscribe);
		}

		// Runs the function on a thread-pool thread for each subscription, then sends its result
		// and completes, or sends what it threw.
		public static IObservable<T> Start<T>(Func<T> function)
		{
			return Create<T>(observer =>
			{
				ThreadPool.QueueUserWorkItem(_ =>
				{
					T result;
					try
					{
						result = function();
					}
					catch (Exception e)
					{
						Guard(() => observer.OnError(e));
						return;
					}
					Guard(() =>
					{
						observer.OnNext(result);
						observer.OnCompleted();
					});
				});
				return Disposable.Empty;
			});
		}

		public static IObservable<T> Throw<T>(Exception error)
		{
			return Create<T>(observer =>
			{
				observer.OnError(error);
				return Disposable.Empty;
			});
		}

		// Every message is delivered on a later engine frame, in order.
		public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source)
		{
			return Create<T>(observer =>
			{
				MainThreadDispatcher.Ensure();
				return source.Subscribe(new AnonymousObserver<T>(
					value => MainThreadDispatcher.Post(() => observer.OnNext(value)),
					error => MainThreadDispatcher.Post(() => observer.OnError(error)),
					() => MainThreadDispatcher.Post(observer.OnCompleted)));
			});
		}

		// Values and completion come that much game time later, on the main thread; an error
		// comes at once.
		public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime)
		{
			var seconds = (float)dueTime.TotalSeconds;
			return Create<T>(observer =>
			{
				MainThreadDispatcher.Ensure();
				return source.Subscribe(new AnonymousObserver<T>(
					value => MainThreadDispatcher.Schedule(seconds, () => observer.OnNext(value)),
					observer.OnError,
					() => MainThreadDispatcher.Schedule(seconds, observer.OnCompleted)));
			});
		}

		// Subscribes to the source only after that much game time.
		public static IObservable<T> DelaySubscription<T>(this IObservable<T> source, TimeSpan dueTime)
		{
			var seconds = (float)dueTime.TotalSeconds;
			return Create<T>(observer =>
			{
				MainThreadDispatcher.Ensure();
				var subscription = new LateDisposable();
				MainThreadDispatcher.Schedule(seconds, () =>
				{
					if (!subscription.IsDisposed)
					{
						subscription.Set(source.Subscribe(observer));
					}
				});
				return subscription;
			});
		}

		// Fails with a TimeoutException when no message comes within that much game time of the
		// subscription or of the last value.
		public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime)
		{
			var seconds = (float)dueTime.TotalSeconds;
			return Create<T>(observer =>
			{
				MainThreadDispatcher.Ensure();
				var gate = new object();
				var armed = 0;
				var ended = false;
				var subscription = new LateDisposable();
				Action arm = () =>
				{
					int mine;
					lock (gate)
					{
						mine = ++armed;
					}
					MainThreadDispatcher.Schedule(seconds, () =>
					{
						lock (gate)
						{
							if (ended || armed != mine)
							{
								return;
							}
							ended = true;
						}
						subscription.Dispose();
						observer.OnError(new TimeoutException());
					});
				};
				Func<bool> end = () =>
				{
					lock (gate)
					{
						if (ended)
						{
							return false;
						}
						ended = true;
						return true;
					}
				};
				arm();
				subscription.Set(source.Subscribe(new AnonymousObserver<T>(
					value =>
					{
						lock (gate)
						{
							if (ended)
							{
								return;
							}
						}
						arm();
						observer.OnNext(value);
					},
					error =>
					{
						if (end())
						{
							observer.OnError(error);
						}
					},
					() =>
					{
						if (end())
						{
							observer.OnCompleted();
						}
					})));
				return subscription;
			});
		}

		public static IObservable<T> DoOnError<T>(this IObservable<T> source, Action<Exception> onError)
		{
			return Create<T>(observer => source.Subscribe(new AnonymousObserver<T>(
				observer.OnNext,
				error =>
				{
					onError(error);
					observer.OnError(error);
				},
				observer.OnCompleted)));
		}

		public static IObservable<T> DoOnCompleted<T>(this IObservable<T> source, Action onCompleted)
		{
			return Create<T>(observer => source.Subscribe(new AnonymousObserver<T>(
				observer.OnNext,
				observer.OnError,
				() =>
				{
					onCompleted();
					observer.OnCompleted();
				})));
		}

		// Runs when the subscription is disposed before the source ended.
		public static IObservable<T> DoOnCancel<T>(this IObservable<T> source, Action onCancel)
		{
			return Create<T>(observer =>
			{
				var ended = false;
				var subscription = source.Subscribe(new AnonymousObserver<T>(
					observer.OnNext,
					error =>
					{
						ended = true;
						observer.OnError(error);
					},
					() =>
					{
						ended = true;
						observer.OnCompleted();
					}));
				return Disposable.Create(() =>
				{
					subscription.Dispose();
					if (!ended)
					{
						onCancel();
					}
				});
			});
		}

		// A callback that throws on a worker thread is logged, as the engine does, instead of
		// ending the process.
		static void Guard(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}

	public static class ObservableExtensions
	{
		// An error nobody handles is thrown again where it arrives.
		public static IDisposable Subscribe<T>(this IObservable<T> source)
		{
			return source.Subscribe(new AnonymousObserver<T>(value => { }, Rethrow, () => { }));
		}

		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
		{
			return source.Subscribe(new AnonymousObserver<T>(onNext, Rethrow, () => { }));
		}

		static void Rethrow(Exception error)
		{
			ExceptionDispatchInfo.Capture(error).Throw();
		}
	}

	internal sealed class AnonymousObserver<T> : IObserver<T>
	{
		readonly Action<T> onNext;
		readonly Action<Exception> onError;
		readonly Action onCompleted;

		public AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
		{
			this.onNext = onNext;
			this.onError = onError;
			this.onCompleted = onCompleted;
		}

		public void OnNext(T value)
		{
			onNext(value);
		}

		public void OnError(Exception error)
		{
			onError(error);
		}

		public void OnCompleted()
		{
			onCompleted();
		}
	}

	internal sealed class AnonymousObservable<T> : IObservable<T>
	{
		readonly Func<IObserver<T>, IDisposable> subscribe;

		public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe)
		{
			this.subscribe = subscribe;
		}

		public IDisposable Subscribe(IObserver<T> observer)
		{
			var sink = new Sink<T>(observer);
			IDisposable resource;
			try
			{
				resource = subscribe(sink);
			}
			catch (Exception e) when (!sink.IsStopped)
			{
				// A subscribe function that throws fails the subscription; what a subscriber's
				// own callback threw after the end goes on up.
				sink.OnError(e);
				return sink;
			}
			sink.SetResource(resource ?? Disposable.Empty);
			return sink;
		}
	}

	// Passes messages on until the first error or completion, or until disposed; then frees what
	// the subscription holds.
	internal sealed class Sink<T> : IObserver<T>, ICancelable
	{
		readonly object gate = new object();
		IObserver<T> observer;
		IDisposable resource;
		bool stopped;

		public Sink(IObserver<T> observer)
		{
			this.observer = observer;
		}

		public bool IsDisposed
		{
			get
			{
				lock (gate)
				{
					return stopped;
				}
			}
		}

		// True from the moment an end is passed on or the sink is disposed.
		public bool IsStopped
		{
			get { return Volatile.Read(ref observer) == null; }
		}

		public void OnNext(T value)
		{
			var target = observer;
			if (target != null)
			{
				target.OnNext(value);
			}
		}

		public void OnError(Exception error)
		{
			var target = Interlocked.Exchange(ref observer, null);
			if (target == null)
			{
				return;
			}
			try
			{
				target.OnError(error);
			}
			finally
			{
				Dispose();
			}
		}

		public void OnCompleted()
		{
			var target = Interlocked.Exchange(ref observer, null);
			if (target == null)
			{
				return;
			}
			try
			{
				target.OnCompleted();
			}
			finally
			{
				Dispose();
			}
		}

		public void SetResource(IDisposable value)
		{
			lock (gate)
			{
				if (!stopped)
				{
					resource = value;
					return;
				}
			}
			value.Dispose();
		}

		public void Dispose()
		{
			IDisposable old;
			lock (gate)
			{
				observer = null;
				if (stopped)
				{
					return;
				}
				stopped = true;
				old = resource;
				resource = null;
			}
			if (old != null)
			{
				old.Dispose();
			}
		}
	}
}
