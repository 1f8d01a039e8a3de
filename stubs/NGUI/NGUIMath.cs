// Stand-in for NGUI's NGUIMath: bounds of the widgets under an object.
using UnityEngine;

public static class NGUIMath
{
	/// <summary>
	/// Bounds, in relativeTo's space, of every active widget under content (content included).
	/// Zero-sized at relativeTo's origin when there are none.
	/// </summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		if (content == null || relativeTo == null)
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}

		var widgets = content.GetComponentsInChildren<UIWidget>();
		var found = false;
		var min = Vector3.zero;
		var max = Vector3.zero;

		foreach (var w in widgets)
		{
			if (w == null || !w.enabled || !w.gameObject.activeInHierarchy)
			{
				continue;
			}
			foreach (var corner in w.worldCorners)
			{
				var p = relativeTo.InverseTransformPoint(corner);
				if (!found)
				{
					min = p;
					max = p;
					found = true;
				}
				else
				{
					min = Vector3.Min(min, p);
					max = Vector3.Max(max, p);
				}
			}
		}

		if (!found)
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}
}
