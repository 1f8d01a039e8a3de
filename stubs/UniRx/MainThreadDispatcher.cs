// Stand-in for UniRx: runs posted work and game-time timers on the engine's frame (main thread).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
	internal sealed class MainThreadDispatcher : MonoBehaviour
	{
		sealed class Timer
		{
			public float Seconds;
			public float Due;
			public Action Action;
		}

		static readonly object gate = new object();
		static readonly Queue<Action> posted = new Queue<Action>();
		static readonly List<Timer> incoming = new List<Timer>();
		static readonly List<Timer> timers = new List<Timer>();
		static MainThreadDispatcher instance;

		// Called where a subscription is made (on the main thread): makes the hidden object whose
		// Update drains the queues. Work posted from other threads only queues.
		public static void Ensure()
		{
			if (instance != null)
			{
				return;
			}
			var gameObject = new GameObject("UniRxMainThreadDispatcher");
			gameObject.hideFlags = HideFlags.HideAndDontSave;
			DontDestroyOnLoad(gameObject);
			instance = gameObject.AddComponent<MainThreadDispatcher>();
		}

		// Safe from any thread: runs on the next frame.
		public static void Post(Action action)
		{
			lock (gate)
			{
				posted.Enqueue(action);
			}
		}

		// Safe from any thread: runs once that much game time (Time.time) has passed, counted from
		// the frame that picks it up.
		public static void Schedule(float seconds, Action action)
		{
			lock (gate)
			{
				incoming.Add(new Timer { Seconds = seconds, Action = action });
			}
		}

		void Update()
		{
			Action[] work;
			lock (gate)
			{
				work = posted.ToArray();
				posted.Clear();
			}
			foreach (var action in work)
			{
				Run(action);
			}

			var now = Time.time;
			var due = new List<Timer>();
			lock (gate)
			{
				foreach (var timer in incoming)
				{
					timer.Due = now + timer.Seconds;
					timers.Add(timer);
				}
				incoming.Clear();
				for (var i = 0; i < timers.Count; i++)
				{
					if (timers[i].Due <= now)
					{
						due.Add(timers[i]);
						timers.RemoveAt(i);
						i--;
					}
				}
			}
			// Stable sort: timers due together keep the order they were scheduled in.
			var ordered = new List<Timer>();
			foreach (var timer in due)
			{
				var index = ordered.Count;
				while (index > 0 && ordered[index - 1].Due > timer.Due)
				{
					index--;
				}
				ordered.Insert(index, timer);
			}
			foreach (var timer in ordered)
			{
				Run(timer.Action);
			}
		}

		// It is kept across scene loads, so this is the engine going away: what is still queued
		// belongs to the world that went with it.
		void OnDestroy()
		{
			lock (gate)
			{
				posted.Clear();
				incoming.Clear();
				timers.Clear();
			}
			if (instance == this)
			{
				instance = null;
			}
		}

		// As in the engine, a failing callback is logged and the frame goes on.
		static void Run(Action action)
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
}
