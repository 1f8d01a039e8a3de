// Stand-in for NGUI's TweenAlpha: fades a widget, a panel or a renderer's material.
using UnityEngine;

/// <summary>
/// Lerps the alpha of its own widget or panel, else its renderer's material, else a child widget,
/// looked up once.
/// </summary>
public class TweenAlpha : UITweener
{
	[Range(0f, 1f)]
	public float from = 1f;
	[Range(0f, 1f)]
	public float to = 1f;

	bool mCached;
	UIWidget mWidget;
	UIPanel mPanel;
	Material mMat;

	void Cache()
	{
		mCached = true;
		mWidget = GetComponent<UIWidget>();
		mPanel = GetComponent<UIPanel>();
		if (mWidget == null && mPanel == null)
		{
			var ren = GetComponent<Renderer>();
			if (ren != null)
			{
				mMat = ren.material;
			}
			if (mMat == null)
			{
				mWidget = GetComponentInChildren<UIWidget>();
			}
		}
	}

	/// <summary>
	/// The alpha of what this tween fades.
	/// </summary>
	public float value
	{
		get
		{
			if (!mCached)
			{
				Cache();
			}
			if (mWidget != null)
			{
				return mWidget.alpha;
			}
			if (mPanel != null)
			{
				return mPanel.alpha;
			}
			return mMat != null ? mMat.color.a : 1f;
		}
		set
		{
			if (!mCached)
			{
				Cache();
			}
			if (mWidget != null)
			{
				mWidget.alpha = value;
			}
			else if (mPanel != null)
			{
				mPanel.alpha = value;
			}
			else if (mMat != null)
			{
				var c = mMat.color;
				c.a = value;
				mMat.color = c;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}
}
