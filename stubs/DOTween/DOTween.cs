// Stand-in for DOTween (DG.Tweening): the tween manager, stepped once a frame by a hidden component.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public delegate void DOSetter<in T>(T pNewValue);

	public static class DOTween
	{
		private static readonly List<Tween> ActiveTweens = new List<Tween>();

		private static DOTweenComponent _component;

		/// <summary>
		/// An empty sequence; it starts playing on the next frame.
		/// </summary>
		public static Sequence Sequence()
		{
			var sequence = new Sequence();
			Add(sequence);
			return sequence;
		}

		/// <summary>
		/// Tweens a value that lives nowhere but in the setter's closure.
		/// </summary>
		public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
		{
			return Create(null, duration, () => t => setter(startValue + (endValue - startValue) * t));
		}

		/// <summary>
		/// Kills every playing tween made on this target; with complete, each first jumps to its end.
		/// Returns how many were killed.
		/// </summary>
		public static int Kill(object target, bool complete = false)
		{
			if (target == null)
			{
				return 0;
			}
			int killed = 0;
			foreach (Tween tween in ActiveTweens.ToArray())
			{
				if (tween.IsActive && ReferenceEquals(tween.Target, target))
				{
					tween.Kill(complete);
					killed++;
				}
			}
			return killed;
		}

		internal static Tweener Create(object target, float duration, System.Func<System.Action<float>> startup)
		{
			var tweener = new Tweener(target, duration, startup);
			Add(tweener);
			return tweener;
		}

		internal static void Add(Tween tween)
		{
			if (_component == null)
			{
				var host = new GameObject("[DOTween]");
				host.hideFlags = HideFlags.HideAndDontSave;
				Object.DontDestroyOnLoad(host);
				_component = host.AddComponent<DOTweenComponent>();
			}
			ActiveTweens.Add(tween);
		}

		internal static void Remove(Tween tween)
		{
			ActiveTweens.Remove(tween);
		}

		/// <summary>
		/// Advances every playing tween by one frame. Tweens made during the step start on the
		/// next one.
		/// </summary>
		internal static void Step(float deltaTime)
		{
			foreach (Tween tween in ActiveTweens.ToArray())
			{
				if (!tween.IsActive)
				{
					continue;
				}
				if (tween.IsTargetGone())
				{
					tween.Kill();
					continue;
				}
				tween.Step(deltaTime);
			}
		}
	}

	/// <summary>
	/// The hidden object's component: steps the tweens with the frame's deltaTime.
	/// </summary>
	internal sealed class DOTweenComponent : MonoBehaviour
	{
		private void Update()
		{
			DOTween.Step(Time.deltaTime);
		}
	}
}
