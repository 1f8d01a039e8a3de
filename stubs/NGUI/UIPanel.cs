// Stand-in for NGUI's UIPanel: groups widgets under one alpha, depth and optional clip area.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public enum Clipping
	{
		None,
		SoftClip,
	}

	[SerializeField]
	float mAlpha = 1f;
	[SerializeField]
	int mDepth = 0;
	[SerializeField]
	Clipping mClipping = Clipping.None;
	[SerializeField]
	Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField]
	Vector2 mClipOffset = Vector2.zero;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	/// <summary>
	/// How far the clip area has been scrolled; a scroll view moves the panel and shifts this back.
	/// </summary>
	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	/// <summary>
	/// The clip area in use, scrolling included; the whole screen of the root when not clipping.
	/// </summary>
	public Vector4 finalClipRegion
	{
		get
		{
			if (mClipping != Clipping.None)
			{
				return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
			}
			var size = UIRoot.GetScreenSize(gameObject);
			return new Vector4(0f, 0f, size.x, size.y);
		}
	}

	/// <summary>
	/// World corners of the clip area: bottom-left, top-left, top-right, bottom-right.
	/// </summary>
	public Vector3[] worldCorners
	{
		get
		{
			var cr = finalClipRegion;
			var x0 = cr.x - cr.z * 0.5f;
			var y0 = cr.y - cr.w * 0.5f;
			var x1 = x0 + cr.z;
			var y1 = y0 + cr.w;
			return new[]
			{
				transform.TransformPoint(new Vector3(x0, y0, 0f)),
				transform.TransformPoint(new Vector3(x0, y1, 0f)),
				transform.TransformPoint(new Vector3(x1, y1, 0f)),
				transform.TransformPoint(new Vector3(x1, y0, 0f)),
			};
		}
	}
}
