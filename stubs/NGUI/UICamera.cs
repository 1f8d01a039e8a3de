// Stand-in for NGUI's UICamera: delivers taps, presses and drags to UI objects as NGUI's event messages.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>
	/// One touch or mouse press and what has happened to it so far.
	/// </summary>
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 lastPos;
		public float pressTime;
		public bool dragStarted;
		public GameObject pressed;
	}

	/// <summary>
	/// Every enabled UICamera.
	/// </summary>
	public static List<UICamera> list = new List<UICamera>();

	/// <summary>
	/// The touch being processed while an event is delivered; null otherwise.
	/// </summary>
	public static MouseOrTouch currentTouch;

	/// <summary>
	/// The touches that are down right now.
	/// </summary>
	public static List<MouseOrTouch> activeTouches = new List<MouseOrTouch>();

	public bool useMouse = true;
	public bool useTouch = true;

	protected virtual void OnEnable()
	{
		if (!list.Contains(this))
		{
			list.Add(this);
		}
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}

	/// <summary>
	/// Whether UI input reaches the object: the UI camera above it (or, with none above it, any UI
	/// camera) must have mouse or touch on. The game switches both off to block input. With no UI
	/// camera at all, input is on.
	/// </summary>
	public static bool AcceptsInput(GameObject target)
	{
		var owner = target != null ? target.GetComponentInParent<UICamera>() : null;
		if (owner != null)
		{
			return owner.enabled && (owner.useMouse || owner.useTouch);
		}

		list.RemoveAll(c => c == null);
		if (list.Count == 0)
		{
			return true;
		}
		foreach (var cam in list)
		{
			if (cam.useMouse || cam.useTouch)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A tap on the object at the middle of the screen. See Tap(GameObject, Vector2).
	/// </summary>
	public static bool Tap(GameObject target)
	{
		return Tap(target, new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
	}

	/// <summary>
	/// A tap on the object at a screen position: OnPress(true), OnPress(false), then OnClick are sent
	/// to every component of the object, as NGUI does. Returns false, sending nothing, when the object
	/// is missing or inactive, its collider is switched off, or UI input is off.
	/// </summary>
	public static bool Tap(GameObject target, Vector2 screenPos)
	{
		if (!Press(target, screenPos))
		{
			return false;
		}
		Release();
		return true;
	}

	/// <summary>
	/// A finger put down on the object at a screen position: OnPress(true) is sent to it, and the
	/// touch stays down (for Drag and Release) until released. Returns false, sending nothing, as Tap
	/// does.
	/// </summary>
	public static bool Press(GameObject target, Vector2 screenPos)
	{
		if (!CanReceive(target))
		{
			return false;
		}

		var touch = Begin(target, screenPos);
		touch.pressed = target;
		try
		{
			Send(touch, target, "OnPress", true);
		}
		catch
		{
			End(touch);
			throw;
		}
		return true;
	}

	/// <summary>
	/// The pressed finger moves by delta pixels: the first move sends OnDragStart, every move
	/// OnDrag(delta) to the pressed object, as NGUI does.
	/// </summary>
	public static void Drag(Vector2 delta)
	{
		var touch = activeTouches.Count > 0 ? activeTouches[activeTouches.Count - 1] : null;
		if (touch == null || touch.pressed == null)
		{
			return;
		}

		touch.lastPos = touch.pos;
		touch.pos += delta;
		if (!touch.dragStarted)
		{
			touch.dragStarted = true;
			Send(touch, touch.pressed, "OnDragStart", null);
		}
		Send(touch, touch.pressed, "OnDrag", delta);
	}

	/// <summary>
	/// The pressed finger is lifted: OnDragEnd if it dragged, OnPress(false), then OnClick if it did
	/// not, as NGUI does.
	/// </summary>
	public static void Release()
	{
		var touch = activeTouches.Count > 0 ? activeTouches[activeTouches.Count - 1] : null;
		if (touch == null)
		{
			return;
		}

		try
		{
			if (touch.dragStarted)
			{
				Send(touch, touch.pressed, "OnDragEnd", null);
			}
			Send(touch, touch.pressed, "OnPress", false);
			if (!touch.dragStarted)
			{
				Send(touch, touch.pressed, "OnClick", null);
			}
		}
		finally
		{
			End(touch);
		}
	}

	static void Send(MouseOrTouch touch, GameObject go, string funcName, object obj)
	{
		currentTouch = touch;
		try
		{
			Notify(go, funcName, obj);
		}
		finally
		{
			currentTouch = null;
		}
	}

	/// <summary>
	/// Sends the message to every component of the object; objects without a receiver are fine.
	/// </summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy)
		{
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
	}

	static bool CanReceive(GameObject target)
	{
		if (target == null || !target.activeInHierarchy)
		{
			return false;
		}
		var col = target.GetComponent<Collider>();
		if (col != null && !col.enabled)
		{
			return false;
		}
		return AcceptsInput(target);
	}

	static MouseOrTouch Begin(GameObject target, Vector2 screenPos)
	{
		var touch = new MouseOrTouch();
		touch.pos = screenPos;
		touch.lastPos = screenPos;
		touch.pressTime = Time.unscaledTime;
		activeTouches.Add(touch);
		return touch;
	}

	static void End(MouseOrTouch touch)
	{
		activeTouches.Remove(touch);
	}
}
