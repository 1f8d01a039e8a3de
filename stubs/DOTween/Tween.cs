// Stand-in for DOTween (DG.Tweening): tweens (Tweener) and sequences of them, timed by position in seconds.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal float Duration;
		internal int Loops = 1;
		internal LoopType LoopType = LoopType.Restart;
		internal Ease Ease = Ease.OutQuad;
		internal bool AutoKill = true;
		internal TweenCallback OnCompleteCallback;
		internal bool IsSequenced;

		private float _position;
		private bool _started;
		private bool _completed;

		internal Tween()
		{
			IsActive = true;
		}

		internal object Target { get; set; }

		internal bool IsActive { get; private set; }

		/// <summary>
		/// All loops; infinite with loops -1.
		/// </summary>
		internal float FullDuration
		{
			get { return Loops < 0 ? float.PositiveInfinity : Duration * Loops; }
		}

		/// <summary>
		/// Jumps to the end and calls OnComplete. Does nothing on a killed or infinite tween.
		/// </summary>
		public void Complete()
		{
			if (!IsActive || Loops < 0)
			{
				return;
			}
			Goto(FullDuration);
		}

		public void Kill(bool complete = false)
		{
			if (!IsActive)
			{
				return;
			}
			if (complete)
			{
				Complete();
				if (!IsActive)
				{
					return;
				}
			}
			IsActive = false;
			DOTween.Remove(this);
			OnKilled();
		}

		internal void Step(float deltaTime)
		{
			Goto(_position + deltaTime);
		}

		/// <summary>
		/// Moves to a time inside the tween: starts it on first use (reading its start values),
		/// applies the values, and completes it at the end.
		/// </summary>
		internal void Goto(float position)
		{
			if (!IsActive || _completed)
			{
				return;
			}
			if (!_started)
			{
				_started = true;
				Startup();
			}
			bool atEnd = position >= FullDuration;
			if (atEnd)
			{
				position = FullDuration;
			}
			_position = position;
			Apply(position);
			if (atEnd)
			{
				_completed = true;
				if (OnCompleteCallback != null)
				{
					OnCompleteCallback();
				}
				if (AutoKill && !IsSequenced)
				{
					Kill();
				}
			}
		}

		/// <summary>
		/// True when the target was a Unity object that has since been destroyed.
		/// </summary>
		internal bool IsTargetGone()
		{
			var unityObject = Target as UnityEngine.Object;
			return !ReferenceEquals(unityObject, null) && unityObject == null;
		}

		/// <summary>
		/// The eased fraction (0 start, 1 end) at a position, going back on odd Yoyo loops.
		/// </summary>
		internal float EasedFraction(float position)
		{
			if (Duration <= 0f)
			{
				return EaseFunctions.Evaluate(Ease, 1f);
			}
			int loop = (int)(position / Duration);
			float local = position - loop * Duration;
			if (loop > 0 && local <= 0f)
			{
				// The exact end of a loop belongs to that loop, not to the start of the next.
				loop--;
				local = Duration;
			}
			float fraction = local / Duration;
			if (LoopType == LoopType.Yoyo && loop % 2 == 1)
			{
				fraction = 1f - fraction;
			}
			return EaseFunctions.Evaluate(Ease, fraction);
		}

		internal abstract void Startup();

		internal abstract void Apply(float position);

		internal virtual void OnKilled()
		{
		}
	}

	public class Tweener : Tween
	{
		private readonly Func<Action<float>> _startup;
		private Action<float> _apply;

		/// <summary>
		/// startup reads the start values when the tween starts and returns what sets the
		/// values for an eased fraction (0 start, 1 end).
		/// </summary>
		internal Tweener(object target, float duration, Func<Action<float>> startup)
		{
			Target = target;
			Duration = duration;
			_startup = startup;
		}

		internal override void Startup()
		{
			_apply = _startup();
		}

		internal override void Apply(float position)
		{
			if (_apply == null || IsTargetGone())
			{
				return;
			}
			_apply(EasedFraction(position));
		}
	}

	/// <summary>
	/// Tweens and callbacks placed on one timeline; it plays once, without easing of its own.
	/// </summary>
	public class Sequence : Tween
	{
		private sealed class Entry
		{
			public float At;
			public Tween Tween;
			public TweenCallback Callback;
		}

		private readonly List<Entry> _entries = new List<Entry>();
		private float _lastPosition = -1f;

		internal Sequence()
		{
			Ease = Ease.Linear;
		}

		public Sequence Append(Tween tween)
		{
			return Insert(Duration, tween);
		}

		public Sequence AppendInterval(float interval)
		{
			Duration += interval;
			return this;
		}

		public Sequence AppendCallback(TweenCallback callback)
		{
			_entries.Add(new Entry { At = Duration, Callback = callback });
			return this;
		}

		/// <summary>
		/// The tween leaves the manager and is played by this sequence from the given time.
		/// </summary>
		private Sequence Insert(float at, Tween tween)
		{
			if (tween == null)
			{
				return this;
			}
			tween.IsSequenced = true;
			DOTween.Remove(tween);
			_entries.Add(new Entry { At = at, Tween = tween });
			Duration = Math.Max(Duration, at + tween.FullDuration);
			return this;
		}

		internal override void Startup()
		{
		}

		internal override void Apply(float position)
		{
			float previous = _lastPosition;
			_lastPosition = position;
			foreach (Entry entry in _entries.ToArray())
			{
				if (entry.Callback != null)
				{
					if (entry.At > previous && entry.At <= position)
					{
						entry.Callback();
					}
				}
				else if (position >= entry.At)
				{
					entry.Tween.Goto(position - entry.At);
				}
			}
		}

		internal override void OnKilled()
		{
			foreach (Entry entry in _entries)
			{
				if (entry.Tween != null)
				{
					entry.Tween.Kill();
				}
			}
		}
	}
}
