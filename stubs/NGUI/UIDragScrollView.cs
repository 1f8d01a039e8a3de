// Stand-in for NGUI's UIDragScrollView: passes drags on its object to a scroll view.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	void Start()
	{
		if (scrollView == null)
		{
			scrollView = GetComponentInParent<UIScrollView>();
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (scrollView != null && enabled)
		{
			scrollView.Drag(delta);
		}
	}
}
