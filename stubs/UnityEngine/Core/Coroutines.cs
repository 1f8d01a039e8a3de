// Stand-in for the Unity engine: coroutines, yield instructions, AsyncOperation and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;
		internal int yieldFrame;
		internal bool yieldedAtEndOfFrame;
		internal float resumeTime;
		internal int fixedStepAtYield;
		internal bool finished;

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		bool done;

		public bool isDone
		{
			get { return done; }
		}

		// Marks the operation finished (for the engine stand-in's loaders).
		internal void SetDone()
		{
			done = true;
		}
	}

	internal static class Coroutines
	{
		static readonly List<Coroutine> running = new List<Coroutine>();
		internal static bool inEndOfFrame;

		public static void Clear()
		{
			running.Clear();
		}

		public static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
			{
				return null;
			}
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.routine = routine;
			co.stack.Push(routine);
			running.Add(co);
			Step(co);
			return co;
		}

		static void Finish(Coroutine co)
		{
			co.finished = true;
			co.stack.Clear();
			co.waitingFor = null;
			running.Remove(co);
		}

		// Runs the coroutine until its next wait.
		static void Step(Coroutine co)
		{
			while (!co.finished)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					EngineHost.ReportException(e);
					Finish(co);
					return;
				}
				if (co.finished)
				{
					return;
				}
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0)
					{
						Finish(co);
						ResumeWaitersOf(co);
						return;
					}
					continue;
				}
				object current = top.Current;
				IEnumerator nested = current as IEnumerator;
				if (nested != null)
				{
					co.stack.Push(nested);
					continue;
				}
				co.waitingFor = current;
				co.yieldFrame = Time.frameCount;
				co.yieldedAtEndOfFrame = inEndOfFrame;
				co.fixedStepAtYield = EngineHost.fixedStepCount;
				WaitForSeconds seconds = current as WaitForSeconds;
				if (seconds != null)
				{
					co.resumeTime = Time.time + seconds.seconds;
				}
				return;
			}
		}

		// A coroutine waiting for another one goes on as soon as that one ends.
		static void ResumeWaitersOf(Coroutine done)
		{
			foreach (Coroutine co in running.ToArray())
			{
				if (!co.finished && ReferenceEquals(co.waitingFor, done))
				{
					co.waitingFor = null;
					Step(co);
				}
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.waitingFor;
			if (w is WaitForEndOfFrame)
			{
				return endOfFrame && (co.yieldFrame < Time.frameCount || !co.yieldedAtEndOfFrame);
			}
			if (endOfFrame)
			{
				return false;
			}
			if (w is WaitForSeconds)
			{
				return Time.time >= co.resumeTime;
			}
			// A WaitForFixedUpdate wait ends here, in the pass after Update, once any fixed step
			// has run since the yield; Unity resumes such a coroutine right after the FixedUpdate
			// calls of the next fixed step.
			if (w is WaitForFixedUpdate)
			{
				return EngineHost.fixedStepCount > co.fixedStepAtYield;
			}
			Coroutine other = w as Coroutine;
			if (other != null)
			{
				return other.finished;
			}
			AsyncOperation op = w as AsyncOperation;
			if (op != null)
			{
				return op.isDone;
			}
			return co.yieldFrame < Time.frameCount;
		}

		// Resumes every coroutine whose wait is over (after Update, or at the end of the frame).
		public static void Resume(bool endOfFrame)
		{
			inEndOfFrame = endOfFrame;
			try
			{
				foreach (Coroutine co in running.ToArray())
				{
					if (co.finished)
					{
						continue;
					}
					if (!Object.IsAlive(co.owner) || !co.owner.gameObject.activeInHierarchy)
					{
						Finish(co);
						continue;
					}
					if (Ready(co, endOfFrame))
					{
						co.waitingFor = null;
						Step(co);
					}
				}
			}
			finally
			{
				inEndOfFrame = false;
			}
		}

		public static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in running.ToArray())
			{
				if (co.owner == owner && ReferenceEquals(co.routine, routine))
				{
					Finish(co);
				}
			}
		}

		public static void Stop(MonoBehaviour owner, Coroutine routine)
		{
			if (routine != null && !routine.finished && ReferenceEquals(routine.owner, owner))
			{
				Finish(routine);
			}
		}

		public static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in running.ToArray())
			{
				if (ReferenceEquals(co.owner, owner))
				{
					Finish(co);
				}
			}
		}
	}

	internal static class Invoker
	{
		sealed class Entry
		{
			public MonoBehaviour target;
			public string method;
			public float due;
			public float repeat;
		}

		static readonly List<Entry> entries = new List<Entry>();

		public static void Clear()
		{
			entries.Clear();
		}

		public static void Add(MonoBehaviour target, string method, float delay, float repeat)
		{
			Entry e = new Entry();
			e.target = target;
			e.method = method;
			e.due = Time.time + delay;
			e.repeat = repeat;
			entries.Add(e);
		}

		public static void Cancel(MonoBehaviour target, string method)
		{
			entries.RemoveAll(e => ReferenceEquals(e.target, target) && (method == null || e.method == method));
		}

		public static void Run()
		{
			foreach (Entry e in entries.ToArray())
			{
				if (!entries.Contains(e) || Time.time < e.due)
				{
					continue;
				}
				if (!Object.IsAlive(e.target))
				{
					entries.Remove(e);
					continue;
				}
				if (e.repeat > 0f)
				{
					e.due += e.repeat;
				}
				else
				{
					entries.Remove(e);
				}
				if (!Messages.Send(e.target, e.method, null))
				{
					Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called.");
				}
			}
		}
	}
}
