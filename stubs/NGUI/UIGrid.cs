// Stand-in for NGUI's UIGrid: lays its children out in fixed-size cells, row by row or column by column.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;

	/// <summary>
	/// Cells per row (Horizontal) or per column (Vertical); 0 means one line only.
	/// </summary>
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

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
	List<Transform> GetChildList()
	{
		var t = transform;
		var children = new List<Transform>();
		for (var i = 0; i < t.childCount; ++i)
		{
			var child = t.GetChild(i);
			if (!hideInactive || (child != null && child.gameObject.activeSelf))
			{
				children.Add(child);
			}
		}
		return children;
	}

	/// <summary>
	/// Puts each child in its cell: x grows to the right, y downward (negative), starting at 0,0.
	/// </summary>
	public virtual void Reposition()
	{
		repositionNow = false;
		var children = GetChildList();

		var x = 0;
		var y = 0;
		foreach (var child in children)
		{
			var z = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);

			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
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
