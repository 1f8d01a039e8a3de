// Stand-in for NGUI's NGUITools: helpers to add, remove and adjust UI objects.
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// A copy of the prefab under the parent, at its origin with no rotation and unit scale, on the
	/// parent's layer.
	/// </summary>
	public static GameObject AddChild(this GameObject parent, GameObject prefab)
	{
		if (prefab == null)
		{
			Debug.LogError("NGUITools.AddChild: the prefab is null");
			return null;
		}
		var go = Object.Instantiate(prefab) as GameObject;
		if (go != null)
		{
			Attach(parent, go);
		}
		return go;
	}

	static void Attach(GameObject parent, GameObject go)
	{
		if (parent == null)
		{
			return;
		}
		var t = go.transform;
		t.SetParent(parent.transform, false);
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	/// <summary>
	/// Destroys every child of the transform (at the end of the frame, as Destroy does).
	/// </summary>
	public static void DestroyChildren(Transform t)
	{
		if (t == null)
		{
			return;
		}
		for (var i = t.childCount - 1; i >= 0; --i)
		{
			var child = t.GetChild(i);
			child.SetParent(null);
			Object.Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// Sizes every widget under the transform to its natural pixel size.
	/// </summary>
	public static void MakePixelPerfect(Transform t)
	{
		if (t == null)
		{
			return;
		}
		var widget = t.GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.MakePixelPerfect();
		}
		for (var i = 0; i < t.childCount; ++i)
		{
			MakePixelPerfect(t.GetChild(i));
		}
	}
}
