// Stand-in for NGUI's UIWidget: a rectangle on the UI with a colour, size, depth, pivot and anchors.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	public enum AspectRatioSource
	{
		Free,
		BasedOnWidth,
		BasedOnHeight,
	}

	/// <summary>
	/// One edge's anchor: the edge sits at `relative` across the target (0 = its left/bottom side,
	/// 1 = its right/top side) plus `absolute` pixels.
	/// </summary>
	[Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint()
		{
		}

		public AnchorPoint(float relative)
		{
			this.relative = relative;
		}
	}

	[SerializeField]
	protected Color mColor = Color.white;
	[SerializeField]
	protected Pivot mPivot = Pivot.Center;
	[SerializeField]
	protected int mWidth = 100;
	[SerializeField]
	protected int mHeight = 100;
	[SerializeField]
	protected int mDepth = 0;

	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
	public float aspectRatio = 1f;

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	protected bool mChanged = true;

	public Color color
	{
		get { return mColor; }
		set
		{
			if (mColor != value)
			{
				mColor = value;
				mChanged = true;
			}
		}
	}

	public float alpha
	{
		get { return mColor.a; }
		set
		{
			if (mColor.a != value)
			{
				mColor.a = value;
				mChanged = true;
			}
		}
	}

	public virtual int width
	{
		get { return mWidth; }
		set
		{
			var w = Mathf.Max(value, 1);
			if (mWidth != w)
			{
				mWidth = w;
				mChanged = true;
			}
			if (keepAspectRatio == AspectRatioSource.BasedOnWidth && aspectRatio > 0f)
			{
				mHeight = Mathf.Max(Mathf.RoundToInt(mWidth / aspectRatio), 1);
			}
		}
	}

	public virtual int height
	{
		get { return mHeight; }
		set
		{
			var h = Mathf.Max(value, 1);
			if (mHeight != h)
			{
				mHeight = h;
				mChanged = true;
			}
			if (keepAspectRatio == AspectRatioSource.BasedOnHeight)
			{
				mWidth = Mathf.Max(Mathf.RoundToInt(mHeight * aspectRatio), 1);
			}
		}
	}

	/// <summary>
	/// Where the transform sits in the rectangle: (0,0) bottom-left, (0.5,0.5) centre, (1,1) top-right.
	/// </summary>
	public Vector2 pivotOffset
	{
		get { return GetPivotOffset(mPivot); }
	}

	/// <summary>
	/// True when any edge follows a target.
	/// </summary>
	public bool isAnchored
	{
		get
		{
			return (leftAnchor != null && leftAnchor.target != null)
				|| (rightAnchor != null && rightAnchor.target != null)
				|| (bottomAnchor != null && bottomAnchor.target != null)
				|| (topAnchor != null && topAnchor.target != null);
		}
	}

	/// <summary>
	/// The four corners in the widget's own space: bottom-left, top-left, top-right, bottom-right.
	/// </summary>
	public Vector3[] localCorners
	{
		get
		{
			var po = pivotOffset;
			var x0 = -po.x * mWidth;
			var y0 = -po.y * mHeight;
			var x1 = x0 + mWidth;
			var y1 = y0 + mHeight;
			return new[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
		}
	}

	/// <summary>
	/// The four corners in world space, in the order of localCorners.
	/// </summary>
	public Vector3[] worldCorners
	{
		get
		{
			var corners = localCorners;
			for (var i = 0; i < 4; ++i)
			{
				corners[i] = transform.TransformPoint(corners[i]);
			}
			return corners;
		}
	}

	public static Vector2 GetPivotOffset(Pivot pivot)
	{
		var x = 0.5f;
		var y = 0.5f;
		if (pivot == Pivot.TopLeft || pivot == Pivot.Left || pivot == Pivot.BottomLeft)
		{
			x = 0f;
		}
		else if (pivot == Pivot.TopRight || pivot == Pivot.Right || pivot == Pivot.BottomRight)
		{
			x = 1f;
		}
		if (pivot == Pivot.TopLeft || pivot == Pivot.Top || pivot == Pivot.TopRight)
		{
			y = 1f;
		}
		else if (pivot == Pivot.BottomLeft || pivot == Pivot.Bottom || pivot == Pivot.BottomRight)
		{
			y = 0f;
		}
		return new Vector2(x, y);
	}

	public virtual void MarkAsChanged()
	{
		mChanged = true;
	}

	public void SetDimensions(int w, int h)
	{
		mWidth = Mathf.Max(w, 1);
		mHeight = Mathf.Max(h, 1);
		mChanged = true;
	}

	/// <summary>
	/// Places and sizes the widget so it covers the rectangle (x, y, width, height) of its parent's
	/// space; (x, y) is the bottom-left corner.
	/// </summary>
	public void SetRect(float x, float y, float width, float height)
	{
		var po = pivotOffset;
		var fx = Mathf.Lerp(x, x + width, po.x);
		var fy = Mathf.Lerp(y, y + height, po.y);
		mWidth = Mathf.Max(Mathf.RoundToInt(width), 1);
		mHeight = Mathf.Max(Mathf.RoundToInt(height), 1);
		transform.localPosition = new Vector3(Mathf.Round(fx), Mathf.Round(fy), transform.localPosition.z);
		mChanged = true;
	}

	/// <summary>
	/// Sets the size to the natural size of what the widget shows; the base widget only rounds its
	/// position to whole pixels.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
		var p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
	}

	/// <summary>
	/// Moves and resizes the widget so that each anchored edge lies where its anchor says.
	/// Edges without a target keep their place.
	/// </summary>
	public void UpdateAnchors()
	{
		if (!isAnchored)
		{
			return;
		}

		var parent = transform.parent;
		var po = pivotOffset;
		var pos = transform.localPosition;
		var scale = transform.localScale;
		var sx = scale.x != 0f ? scale.x : 1f;
		var sy = scale.y != 0f ? scale.y : 1f;

		// Current edges in the parent's space.
		var left = pos.x - po.x * mWidth * sx;
		var bottom = pos.y - po.y * mHeight * sy;
		var right = left + mWidth * sx;
		var top = bottom + mHeight * sy;

		left = AnchorEdge(leftAnchor, parent, true, left);
		right = AnchorEdge(rightAnchor, parent, true, right);
		bottom = AnchorEdge(bottomAnchor, parent, false, bottom);
		top = AnchorEdge(topAnchor, parent, false, top);

		mWidth = Mathf.Max(Mathf.RoundToInt((right - left) / sx), 1);
		mHeight = Mathf.Max(Mathf.RoundToInt((top - bottom) / sy), 1);
		transform.localPosition = new Vector3(left + po.x * mWidth * sx, bottom + po.y * mHeight * sy, pos.z);
		mChanged = true;
	}

	static float AnchorEdge(AnchorPoint anchor, Transform parent, bool horizontal, float current)
	{
		if (anchor == null || anchor.target == null)
		{
			return current;
		}

		var corners = GetSides(anchor.target);
		var min = corners[0];
		var max = corners[2];
		if (parent != null)
		{
			min = parent.InverseTransformPoint(min);
			max = parent.InverseTransformPoint(max);
		}
		var a = horizontal ? min.x : min.y;
		var b = horizontal ? max.x : max.y;
		return Mathf.Lerp(a, b, anchor.relative) + anchor.absolute;
	}

	/// <summary>
	/// World corners (bottom-left, top-left, top-right, bottom-right) of what an anchor can follow:
	/// a widget, a panel (its clip area, or the whole screen of its root), or a bare point.
	/// </summary>
	internal static Vector3[] GetSides(Transform target)
	{
		var widget = target.GetComponent<UIWidget>();
		if (widget != null)
		{
			return widget.worldCorners;
		}

		var panel = target.GetComponent<UIPanel>();
		if (panel != null)
		{
			return panel.worldCorners;
		}

		var p = target.position;
		return new[] { p, p, p, p };
	}

	protected virtual void Start()
	{
		UpdateAnchors();
	}

	/// <summary>
	/// Public as in NGUI, so a caller can refresh the widget at once.
	/// </summary>
	public void Update()
	{
		mChanged = false;
	}
}
