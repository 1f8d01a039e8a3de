// Stand-in for NGUI's UIScrollView: content under a clipping panel that can be dragged and reset.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
	}

	public Movement movement = Movement.Horizontal;

	/// <summary>
	/// Keeps the content from being dragged past its edges.
	/// </summary>
	public bool restrictWithinPanel = true;

	UIPanel mPanel;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null)
			{
				mPanel = GetComponent<UIPanel>();
			}
			return mPanel;
		}
	}

	public bool canMoveHorizontally
	{
		get
		{
			return movement == Movement.Horizontal || movement == Movement.Unrestricted;
		}
	}

	public bool canMoveVertically
	{
		get
		{
			return movement == Movement.Vertical || movement == Movement.Unrestricted;
		}
	}

	/// <summary>
	/// Bounds of all widgets under the scroll view, in its own space. Worked out on every read.
	/// </summary>
	public Bounds bounds
	{
		get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); }
	}

	/// <summary>
	/// The visible area in the scroll view's space: centre x, centre y, width, height.
	/// </summary>
	Vector4 viewRegion
	{
		get
		{
			if (panel != null)
			{
				return panel.finalClipRegion;
			}
			var size = UIRoot.GetScreenSize(gameObject);
			return new Vector4(0f, 0f, size.x, size.y);
		}
	}

	/// <summary>
	/// Bounds are not kept between reads, so there is nothing to forget; kept for callers.
	/// </summary>
	public void InvalidateBounds()
	{
	}

	/// <summary>
	/// Scrolls back to the start: the content's top-left corner at the view's top-left.
	/// </summary>
	public void ResetPosition()
	{
		SetDragAmount(0f, 0f, false);
	}

	/// <summary>
	/// Scrolls so the view shows the content at (x, y): 0 is the left/top end, 1 the right/bottom end.
	/// </summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		var b = bounds;
		if (b.size.x == 0f && b.size.y == 0f)
		{
			return;
		}

		var view = viewRegion;
		var hx = view.z * 0.5f;
		var hy = view.w * 0.5f;

		var targetX = Mathf.Lerp(b.min.x + hx, b.max.x - hx, x);
		var targetY = Mathf.Lerp(b.max.y - hy, b.min.y + hy, y);

		var shift = Vector3.zero;
		if (canMoveHorizontally)
		{
			shift.x = targetX - view.x;
		}
		if (canMoveVertically)
		{
			shift.y = targetY - view.y;
		}
		MoveRelative(-shift);
	}

	/// <summary>
	/// Moves the content by the offset while the visible area stays where it is on screen.
	/// </summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		if (panel != null)
		{
			var co = panel.clipOffset;
			panel.clipOffset = new Vector2(co.x - relative.x, co.y - relative.y);
		}
	}

	/// <summary>
	/// Drags the content by a screen delta along the axes it may move, then keeps it in view.
	/// </summary>
	public void Drag(Vector2 delta)
	{
		var offset = Vector3.zero;
		if (canMoveHorizontally)
		{
			offset.x = delta.x;
		}
		if (canMoveVertically)
		{
			offset.y = delta.y;
		}
		MoveRelative(offset);

		if (restrictWithinPanel)
		{
			RestrictWithinBounds(true);
		}
	}

	/// <summary>
	/// Pulls the content back so the view does not pass its edges. Returns true when it moved.
	/// </summary>
	public bool RestrictWithinBounds(bool instant)
	{
		var b = bounds;
		var view = viewRegion;
		var hx = view.z * 0.5f;
		var hy = view.w * 0.5f;

		var amountX = 0f;
		var spanX = (b.max.x - hx) - (b.min.x + hx);
		if (spanX > 0f)
		{
			amountX = Mathf.Clamp01((view.x - (b.min.x + hx)) / spanX);
		}

		var amountY = 0f;
		var spanY = (b.max.y - hy) - (b.min.y + hy);
		if (spanY > 0f)
		{
			amountY = Mathf.Clamp01(((b.max.y - hy) - view.y) / spanY);
		}

		var before = transform.localPosition;
		SetDragAmount(amountX, amountY, false);
		return transform.localPosition != before;
	}
}
