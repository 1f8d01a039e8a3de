// Stand-in for NGUI's UIRoot: the top of the UI tree and the height it is laid out for.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling
	{
		Flexible,
		Constrained,
	}

	public Scaling scalingStyle = Scaling.Flexible;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	/// <summary>
	/// The height in UI pixels: the screen's own with Flexible (kept within the minimum and
	/// maximum), the manual height otherwise.
	/// </summary>
	public int activeHeight
	{
		get
		{
			if (scalingStyle == Scaling.Flexible)
			{
				return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight);
			}
			return manualHeight;
		}
	}

	/// <summary>
	/// Size of the screen in UI pixels for an object under a root (screen pixels when there is none).
	/// </summary>
	internal static Vector2 GetScreenSize(GameObject go)
	{
		var sw = Mathf.Max(Screen.width, 1);
		var sh = Mathf.Max(Screen.height, 1);
		var root = go != null ? go.GetComponentInParent<UIRoot>() : null;
		if (root == null)
		{
			return new Vector2(sw, sh);
		}
		float h = root.activeHeight;
		return new Vector2(h * sw / sh, h);
	}
}
