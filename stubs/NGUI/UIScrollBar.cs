// Stand-in for NGUI's UIScrollBar: a progress bar whose thumb takes part of the track.
using UnityEngine;

public class UIScrollBar : UISlider
{
	/// <summary>
	/// Share of the track the thumb covers, 0 to 1.
	/// </summary>
	[SerializeField]
	protected float mSize = 1f;

	protected override void OnDrag(Vector2 delta)
	{
		var d = isHorizontal ? delta.x : delta.y;
		if (mFill == FillDirection.RightToLeft || mFill == FillDirection.TopToBottom)
		{
			d = -d;
		}
		var free = Mathf.Max(trackLength * (1f - mSize), 1f);
		value = mValue + d / free;
	}
}
