// Stand-in for NGUI's UIProgressBar: a value from 0 to 1 shown by a foreground widget.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public enum FillDirection
	{
		LeftToRight,
		RightToLeft,
		TopToBottom,
	}

	/// <summary>
	/// The bar whose onChange list is running; null otherwise.
	/// </summary>
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	/// <summary>
	/// When more than 1, the value snaps to that many evenly spaced steps.
	/// </summary>
	public int numberOfSteps = 0;

	[SerializeField]
	protected UIWidget mFG;
	[SerializeField]
	protected UIWidget mBG;
	[SerializeField]
	protected FillDirection mFill = FillDirection.LeftToRight;
	[SerializeField]
	protected float mValue = 1f;

	public UIWidget backgroundWidget
	{
		get { return mBG; }
		set { mBG = value; }
	}

	protected bool isHorizontal
	{
		get { return mFill == FillDirection.LeftToRight || mFill == FillDirection.RightToLeft; }
	}

	/// <summary>
	/// The value, 0 to 1, snapped to the steps. Setting a different value updates the foreground
	/// and runs onChange.
	/// </summary>
	public float value
	{
		get { return Snap(mValue); }
		set
		{
			var before = this.value;
			mValue = Mathf.Clamp01(value);
			var after = this.value;
			if (before != after)
			{
				ForceUpdate();
				if (current == null)
				{
					current = this;
					try
					{
						EventDelegate.Execute(onChange);
					}
					finally
					{
						current = null;
					}
				}
			}
		}
	}

	float Snap(float v)
	{
		v = Mathf.Clamp01(v);
		if (numberOfSteps > 1)
		{
			v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
		}
		return v;
	}

	/// <summary>
	/// Shows the value: a filled foreground sprite gets it as its fill amount.
	/// </summary>
	public virtual void ForceUpdate()
	{
		var sprite = mFG as UIBasicSprite;
		if (sprite != null && sprite.type == UIBasicSprite.Type.Filled)
		{
			sprite.fillAmount = value;
		}
	}

	/// <summary>
	/// Width (or height) of the bar in UI pixels, which a drag moves across.
	/// </summary>
	protected float trackLength
	{
		get
		{
			var w = mBG != null ? mBG : mFG;
			if (w == null)
			{
				return 100f;
			}
			return Mathf.Max(isHorizontal ? w.width : w.height, 1);
		}
	}

	/// <summary>
	/// A drag on the bar moves the value by the dragged share of its length.
	/// </summary>
	protected virtual void OnDrag(Vector2 delta)
	{
		var d = isHorizontal ? delta.x : delta.y;
		if (mFill == FillDirection.RightToLeft || mFill == FillDirection.TopToBottom)
		{
			d = -d;
		}
		value = mValue + d / trackLength;
	}

	protected virtual void Start()
	{
		ForceUpdate();
	}
}
