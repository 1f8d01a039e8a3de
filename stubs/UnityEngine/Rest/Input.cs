// Stand-in for the Unity engine: Input, Touch and KeyCode. There is no mouse, keyboard or touch screen:
// no key is down and no finger touches (the host taps the UI through the NGUI stand-in).
using System;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Ended = 3
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public class Input
	{
		public static int touchCount { get { return 0; } }

		public static Touch GetTouch(int index)
		{
			throw new ArgumentException("Index out of bounds.");
		}
		public static bool GetKeyDown(KeyCode key) { return false; }
	}
}
