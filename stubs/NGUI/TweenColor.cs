// Stand-in for NGUI's TweenColor: changes the colour of a widget, a light or a renderer's material.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	bool mCached;
	UIWidget mWidget;
	Material mMat;
	Light mLight;

	void Cache()
	{
		mCached = true;
		mWidget = GetComponent<UIWidget>();
		if (mWidget != null)
		{
			return;
		}
		var ren = GetComponent<Renderer>();
		if (ren != null)
		{
			mMat = ren.material;
		}
		mLight = GetComponent<Light>();
		if (mMat == null && mLight == null)
		{
			mWidget = GetComponentInChildren<UIWidget>();
		}
	}

	/// <summary>
	/// The colour of what this tween changes.
	/// </summary>
	public Color value
	{
		get
		{
			if (!mCached)
			{
				Cache();
			}
			if (mWidget != null)
			{
				return mWidget.color;
			}
			if (mMat != null)
			{
				return mMat.color;
			}
			if (mLight != null)
			{
				return mLight.color;
			}
			return Color.black;
		}
		set
		{
			if (!mCached)
			{
				Cache();
			}
			if (mWidget != null)
			{
				mWidget.color = value;
			}
			else if (mMat != null)
			{
				mMat.color = value;
			}
			if (mLight != null)
			{
				mLight.color = value;
				mLight.enabled = (value.r + value.g + value.b) > 0.01f;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Color.Lerp(from, to, factor);
	}
}
