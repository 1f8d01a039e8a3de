// Stand-in for the Unity engine: RectTransform and the small namespaces the game imports
// (UnityEngine.UI, UnityEngine.Events, UnityEngine.Assertions, UnityEngine.SocialPlatforms).
using System;

namespace UnityEngine
{
	// A transform with a rectangle for layout; here it only keeps the layout values.
	public class RectTransform : Transform
	{
		internal RectTransform()
		{
		}

		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 offsetMin { get; set; }
		public Vector2 offsetMax { get; set; }
		public Vector2 sizeDelta { get { return offsetMax - offsetMin; } set { offsetMax = offsetMin + value; } }

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector3 anchoredPosition3D
		{
			get { return localPosition; }
			set { localPosition = value; }
		}

		public Rect rect
		{
			get
			{
				Vector2 size = sizeDelta;
				return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
			}
		}
	}
}

namespace UnityEngine.UI
{
	// Unity UI layout enum; the game imports the namespace but draws its UI with NGUI.
	public enum CanvasUpdate
	{
		Prelayout = 0,
		Layout = 1,
		PostLayout = 2,
		PreRender = 3,
		LatePreRender = 4
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		UnityAction listeners;

		public void AddListener(UnityAction call) { listeners += call; }
		public void RemoveListener(UnityAction call) { listeners -= call; }
		public void RemoveAllListeners() { listeners = null; }

		public void Invoke()
		{
			UnityAction l = listeners;
			if (l != null)
			{
				l();
			}
		}
	}
}

namespace UnityEngine.Assertions
{
	public class AssertionException : Exception
	{
		public AssertionException(string message) : base(message)
		{
		}
	}

	public static class Assert
	{
		public static void IsTrue(bool condition, string message = null)
		{
			if (!condition)
			{
				throw new AssertionException(message ?? "Value was False");
			}
		}

		public static void IsFalse(bool condition, string message = null)
		{
			IsTrue(!condition, message ?? "Value was True");
		}

		public static void IsNotNull(object value, string message = null)
		{
			IsTrue(value != null && !(value is Object o && o == null), message ?? "Value was Null");
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public enum TimeScope
	{
		Today = 0,
		Week = 1,
		AllTime = 2
	}
}
