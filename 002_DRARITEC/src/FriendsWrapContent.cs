/*
 * A wrap content whose Reset places children one itemSize apart from the origin, downward or
 * rightward, reinitialises each one with its index, then resets the parent scroll view.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Wrap Content")]
public class FriendsWrapContent : UIWrapContent
{
    public void Reset()
    {
        Debug.Log("Reset");

        for (int i = 0, imax = this.mChildren.Count; i < imax; ++i)
        {
            var t = this.mChildren[i];
            t.localPosition = !mHorizontal ? new Vector3(0f, -i * this.itemSize) : new Vector3 ( i * this.itemSize, 0f);
            this.UpdateItem(t, i);
        }

        this.GetComponentInParent<UIScrollView>().ResetPosition();
    }
}
