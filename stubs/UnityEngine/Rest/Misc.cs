// Stand-in for the Unity engine: RectTransform and the namespaces the game imports without using
// anything in them (UnityEngine.UI, UnityEngine.Events, UnityEngine.Assertions, UnityEngine.SocialPlatforms).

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
	}
}

namespace UnityEngine.UI
{
	// Empty: the game imports the namespace but draws its UI with NGUI.
}

namespace UnityEngine.Events
{
	// Empty: the game imports the namespace and uses nothing in it.
}

namespace UnityEngine.Assertions
{
	// Empty: the game imports the namespace and uses nothing in it.
}

namespace UnityEngine.SocialPlatforms
{
	// Empty: the game imports the namespace and uses nothing in it.
}
