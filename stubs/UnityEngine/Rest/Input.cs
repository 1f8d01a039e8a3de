// Stand-in for the Unity engine: Input, Touch and KeyCode. There is no mouse, keyboard or touch screen:
// no finger touches (the host taps the UI through the NGUI stand-in) and a key is down only for the
// frame the host presses it in (its Back).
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

		static KeyCode pressedKey;
		static int pressedFrame = -1;

		// The key is down during the next frame only.
		public static void PressForOneFrame(KeyCode key)
		{
			pressedKey = key;
			pressedFrame = Time.frameCount + 1;
		}

		public static bool GetKeyDown(KeyCode key) { return key == pressedKey && Time.frameCount == pressedFrame; }

		// A new engine run counts its frames from 0 again; a press of the last run is gone.
		internal static void Clear()
		{
			pressedFrame = -1;
		}
	}
}
