// Stand-in for NGUI's UITweener: a value animated from 0 to 1 over frames, then onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
		BounceOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	/// <summary>
	/// The tween whose onFinished list is running; null otherwise.
	/// </summary>
	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;

	/// <summary>
	/// Seconds to wait after Play before the value starts to move.
	/// </summary>
	public float delay = 0f;

	/// <summary>
	/// Seconds from 0 to 1.
	/// </summary>
	public float duration = 1f;

	/// <summary>
	/// Tweens of one object with the same group play together (Begin picks group 0).
	/// </summary>
	public int tweenGroup = 0;

	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor = 0f;
	float mDirection = 1f;
	float mDelayLeft = 0f;
	bool mStarted = false;

	/// <summary>
	/// Change of the factor per second, signed by the direction of play.
	/// </summary>
	float amountPerDelta
	{
		get { return (duration > 0f ? 1f / duration : 1000f) * mDirection; }
	}

	protected virtual void Start()
	{
		Update();
	}

	/// <summary>
	/// Moves the factor by this frame's time, applies it, and at the end of a Once tween switches
	/// itself off and runs onFinished.
	/// </summary>
	protected virtual void Update()
	{
		var delta = Time.deltaTime;

		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
			delta = 0f;
		}

		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			if (mDelayLeft > 0f)
			{
				return;
			}
			delta = -mDelayLeft;
			mDelayLeft = 0f;
		}

		mFactor += amountPerDelta * delta;

		if (style == Style.Loop)
		{
			if (mFactor > 1f)
			{
				mFactor -= Mathf.Floor(mFactor);
			}
			else if (mFactor < 0f)
			{
				mFactor += Mathf.Ceil(-mFactor);
			}
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mDirection = -mDirection;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mDirection = -mDirection;
			}
		}

		if (style == Style.Once && (duration <= 0f || mFactor >= 1f && mDirection > 0f || mFactor <= 0f && mDirection < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;

			var previous = current;
			current = this;
			try
			{
				EventDelegate.Execute(onFinished);
			}
			finally
			{
				current = previous;
			}
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	/// <summary>
	/// Applies the factor through the easing method.
	/// </summary>
	public void Sample(float factor, bool isFinished)
	{
		var val = Mathf.Clamp01(factor);

		switch (method)
		{
			case Method.EaseIn:
				val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
				break;
			case Method.EaseOut:
				val = Mathf.Sin(0.5f * Mathf.PI * val);
				break;
			case Method.EaseInOut:
				val = val < 0.5f ? 2f * val * val : 1f - 2f * (1f - val) * (1f - val);
				break;
			case Method.BounceIn:
				val = Bounce(val);
				break;
			case Method.BounceOut:
				val = 1f - Bounce(1f - val);
				break;
		}

		OnUpdate(val, isFinished);
	}

	static float Bounce(float val)
	{
		// A ball dropped at 1 landing at 0 with three shrinking bounces.
		if (val < 1f / 2.75f)
		{
			return 7.5625f * val * val;
		}
		if (val < 2f / 2.75f)
		{
			val -= 1.5f / 2.75f;
			return 7.5625f * val * val + 0.75f;
		}
		if (val < 2.5f / 2.75f)
		{
			val -= 2.25f / 2.75f;
			return 7.5625f * val * val + 0.9375f;
		}
		val -= 2.625f / 2.75f;
		return 7.5625f * val * val + 0.984375f;
	}

	/// <summary>
	/// Sets the animated value for the eased factor.
	/// </summary>
	protected abstract void OnUpdate(float factor, bool isFinished);

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	/// <summary>
	/// Plays from where the tween is towards 1 (forward) or 0; the delay counts again when the tween
	/// was stopped.
	/// </summary>
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		if (!enabled)
		{
			mStarted = false;
			enabled = true;
		}
	}

	public void AddOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Add(onFinished, del);
	}

	public virtual void SetStartToCurrentValue()
	{
	}

	/// <summary>
	/// Gets (or adds) the tween of type T on the object and plays it forward from 0 over duration.
	/// </summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = null;
		foreach (var t in go.GetComponents<T>())
		{
			if (t != null && t.tweenGroup == 0)
			{
				comp = t;
				break;
			}
		}
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}

		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}
