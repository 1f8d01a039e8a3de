// Stand-in for NGUI's UITable: lays its children out in rows and columns sized by their content.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public enum Direction
	{
		Down,
	}

	/// <summary>
	/// Cells per row; 0 puts every child in one row.
	/// </summary>
	public int columns = 0;
	public Direction direction = Direction.Down;
	public Vector2 padding = Vector2.zero;

	/// <summary>
	/// Inactive children take no cell.
	/// </summary>
	public bool hideInactive = true;

	/// <summary>
	/// Set to lay the children out again at the next frame.
	/// </summary>
	public bool repositionNow = false;

	bool mStarted;

	/// <summary>
	/// The children that take cells, in layout order.
	/// </summary>
	public List<Transform> GetChildList()
	{
		var t = transform;
		var children = new List<Transform>();
		for (var i = 0; i < t.childCount; ++i)
		{
			var child = t.GetChild(i);
			if (child != null && (!hideInactive || child.gameObject.activeSelf))
			{
				children.Add(child);
			}
		}
		return children;
	}

	/// <summary>
	/// Places the children so their widgets' bounds line up: each column as wide as its widest
	/// child, each row as tall as its tallest, with padding around every cell.
	/// </summary>
	public virtual void Reposition()
	{
		repositionNow = false;
		var children = GetChildList();
		if (children.Count == 0)
		{
			return;
		}

		var cols = columns > 0 ? columns : children.Count;
		var rows = (children.Count + cols - 1) / cols;
		var mins = new Vector3[children.Count];
		var maxs = new Vector3[children.Count];
		var colWidth = new float[cols];
		var rowHeight = new float[rows];

		for (var i = 0; i < children.Count; ++i)
		{
			var b = NGUIMath.CalculateRelativeWidgetBounds(children[i], children[i]);
			var s = children[i].localScale;
			mins[i] = Vector3.Scale(b.min, s);
			maxs[i] = Vector3.Scale(b.max, s);
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], maxs[i].x - mins[i].x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], maxs[i].y - mins[i].y);
		}

		var y = 0f;
		for (var r = 0; r < rows; ++r)
		{
			var x = 0f;
			for (var c = 0; c < cols; ++c)
			{
				var i = r * cols + c;
				if (i >= children.Count)
				{
					break;
				}
				var child = children[i];
				var px = x + padding.x - mins[i].x;
				var py = direction == Direction.Down
					? -y - padding.y - maxs[i].y
					: y + padding.y - mins[i].y;
				child.localPosition = new Vector3(px, py, child.localPosition.z);
				x += colWidth[c] + padding.x * 2f;
			}
			y += rowHeight[r] + padding.y * 2f;
		}
	}

	protected virtual void Start()
	{
		mStarted = true;
		Reposition();
	}

	protected virtual void Update()
	{
		if (repositionNow && mStarted)
		{
			Reposition();
		}
	}
}
