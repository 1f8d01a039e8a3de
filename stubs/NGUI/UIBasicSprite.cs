// Stand-in for NGUI's UIBasicSprite: how a sprite or texture is drawn (simple or filled).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Type
	{
		Simple,
		Filled,
	}

	public enum FillDirection
	{
		Horizontal,
		Radial360,
	}

	[SerializeField]
	protected Type mType = Type.Simple;
	[SerializeField]
	protected FillDirection mFillDirection = FillDirection.Radial360;
	[SerializeField]
	protected float mFillAmount = 1f;

	public bool applyGradient = false;

	public Type type
	{
		get { return mType; }
		set
		{
			if (mType != value)
			{
				mType = value;
				MarkAsChanged();
			}
		}
	}

	public FillDirection fillDirection
	{
		get { return mFillDirection; }
		set
		{
			if (mFillDirection != value)
			{
				mFillDirection = value;
				MarkAsChanged();
			}
		}
	}

	/// <summary>
	/// How much of a Filled sprite shows, 0 to 1.
	/// </summary>
	public float fillAmount
	{
		get { return mFillAmount; }
		set
		{
			var v = Mathf.Clamp01(value);
			if (mFillAmount != v)
			{
				mFillAmount = v;
				MarkAsChanged();
			}
		}
	}
}
