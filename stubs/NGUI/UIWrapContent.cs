// Stand-in for NGUI's UIWrapContent: a few children reused as rows of a long scrolling list.
using System.Collections.Generic;
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

	/// <summary>
	/// Distance between two rows (or columns) in pixels.
	/// </summary>
	public int itemSize = 100;

	/// <summary>
	/// The range of real indexes rows may take; no limit when both are equal.
	/// </summary>
	public int minIndex = 0;
	public int maxIndex = 0;

	public bool hideInactive = false;

	/// <summary>
	/// Called when a child is given a (new) place in the list.
	/// </summary>
	public OnInitializeItem onInitializeItem;

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected UIScrollView mScroll;
	protected bool mHorizontal = false;
	protected List<Transform> mChildren = new List<Transform>();

	Vector2 mLastOffset;

	protected virtual void Start()
	{
		SortBasedOnScrollMovement();
		WrapContent();
	}

	protected virtual void Update()
	{
		if (mPanel != null && mPanel.clipOffset != mLastOffset)
		{
			WrapContent();
		}
	}

	protected bool CacheScrollView()
	{
		mTrans = transform;
		mScroll = GetComponentInParent<UIScrollView>();
		if (mScroll == null)
		{
			return false;
		}
		mPanel = mScroll.GetComponent<UIPanel>();
		mHorizontal = mScroll.movement == UIScrollView.Movement.Horizontal;
		return true;
	}

	/// <summary>
	/// Collects the children in their order along the scroll axis and lines them up.
	/// </summary>
	public void SortBasedOnScrollMovement()
	{
		if (!CacheScrollView())
		{
			return;
		}

		mChildren.Clear();
		for (var i = 0; i < mTrans.childCount; ++i)
		{
			var t = mTrans.GetChild(i);
			if (hideInactive && !t.gameObject.activeInHierarchy)
			{
				continue;
			}
			mChildren.Add(t);
		}

		if (mHorizontal)
		{
			mChildren.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		}
		else
		{
			mChildren.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		}
		ResetChildPositions();
	}

	protected virtual void ResetChildPositions()
	{
		for (var i = 0; i < mChildren.Count; ++i)
		{
			var t = mChildren[i];
			t.localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
			UpdateItem(t, i);
		}
	}

	/// <summary>
	/// Moves children that have scrolled out of view on one side to the other side, so the rows
	/// always cover the view.
	/// </summary>
	public virtual void WrapContent()
	{
		if (mPanel == null || mChildren.Count == 0)
		{
			return;
		}
		mLastOffset = mPanel.clipOffset;

		var extents = itemSize * mChildren.Count * 0.5f;
		var region = mPanel.finalClipRegion;
		var center = mTrans.InverseTransformPoint(mPanel.transform.TransformPoint(new Vector3(region.x, region.y, 0f)));
		var limit = minIndex != maxIndex;

		for (var i = 0; i < mChildren.Count; ++i)
		{
			var t = mChildren[i];
			var pos = t.localPosition;
			var distance = mHorizontal ? pos.x - center.x : pos.y - center.y;
			var shift = 0f;
			if (distance < -extents)
			{
				shift = extents * 2f;
			}
			else if (distance > extents)
			{
				shift = -extents * 2f;
			}
			if (shift == 0f)
			{
				continue;
			}

			var moved = mHorizontal ? new Vector3(pos.x + shift, pos.y, pos.z) : new Vector3(pos.x, pos.y + shift, pos.z);
			var realIndex = Mathf.RoundToInt((mHorizontal ? moved.x : moved.y) / itemSize);
			if (limit && (realIndex < minIndex || realIndex > maxIndex))
			{
				continue;
			}
			t.localPosition = moved;
			UpdateItem(t, i);
		}
	}

	/// <summary>
	/// Tells onInitializeItem the child's slot and its real index (its position over itemSize).
	/// </summary>
	protected virtual void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem == null)
		{
			return;
		}
		var pos = item.localPosition;
		var realIndex = itemSize != 0 ? Mathf.RoundToInt((mHorizontal ? pos.x : pos.y) / itemSize) : 0;
		onInitializeItem(item.gameObject, index, realIndex);
	}
}
