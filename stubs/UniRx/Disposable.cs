// Stand-in for UniRx: Disposable.Empty and the small disposables the operators use.
using System;
using System.Threading;

namespace UniRx
{
	public static class Disposable
	{
		public static readonly IDisposable Empty = new EmptyDisposable();

		internal static IDisposable Create(Action dispose)
		{
			return new ActionDisposable(dispose);
		}

		sealed class EmptyDisposable : IDisposable
		{
			public void Dispose()
			{
			}
		}

		sealed class ActionDisposable : ICancelable
		{
			Action dispose;

			public ActionDisposable(Action dispose)
			{
				this.dispose = dispose;
			}

			public bool IsDisposed
			{
				get { return dispose == null; }
			}

			public void Dispose()
			{
				var action = Interlocked.Exchange(ref dispose, null);
				if (action != null)
				{
					action();
				}
			}
		}
	}

	// Holds a subscription made later than the disposable is handed out; disposing before it is
	// set disposes it as soon as it comes.
	internal sealed class LateDisposable : ICancelable
	{
		readonly object gate = new object();
		IDisposable current;
		bool disposed;

		public bool IsDisposed
		{
			get
			{
				lock (gate)
				{
					return disposed;
				}
			}
		}

		public void Set(IDisposable value)
		{
			lock (gate)
			{
				if (!disposed)
				{
					current = value;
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
				if (disposed)
				{
					return;
				}
				disposed = true;
				old = current;
				current = null;
			}
			if (old != null)
			{
				old.Dispose();
			}
		}
	}
}
