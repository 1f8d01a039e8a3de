// Stand-in for NGUI's UIToggle: an on/off switch, optionally one of a group where one is on.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	/// <summary>
	/// Every enabled toggle.
	/// </summary>
	public static List<UIToggle> list = new List<UIToggle>();

	/// <summary>
	/// The toggle whose onChange list is running; null otherwise.
	/// </summary>
	public static UIToggle current;

	/// <summary>
	/// Toggles with the same non-zero group turn each other off.
	/// </summary>
	public int group = 0;

	/// <summary>
	/// Shown (alpha 1) when on, hidden (alpha 0) when off.
	/// </summary>
	public UIWidget activeSprite;

	public bool startsActive = false;

	/// <summary>
	/// In a group, whether the last one on can be switched off.
	/// </summary>
	public bool optionCanBeNone = false;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField]
	bool mIsActive = true;

	bool mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted)
			{
				startsActive = value;
			}
			else if (group == 0 || value || optionCanBeNone || !mIsActive)
			{
				Set(value);
			}
		}
	}

	/// <summary>
	/// Switches the toggle; turning one on in a group turns the others off. Runs onChange when the
	/// value changes.
	/// </summary>
	public void Set(bool state)
	{
		if (!mStarted)
		{
			mStarted = true;
			mIsActive = !state;
		}
		if (mIsActive == state)
		{
			return;
		}

		if (state && group != 0)
		{
			foreach (var other in list.ToArray())
			{
				if (other != this && other != null && other.group == group)
				{
					other.Set(false);
				}
			}
		}

		mIsActive = state;
		if (activeSprite != null)
		{
			activeSprite.alpha = state ? 1f : 0f;
		}

		var previous = current;
		current = this;
		try
		{
			EventDelegate.Execute(onChange);
		}
		finally
		{
			current = previous;
		}
	}

	void OnEnable()
	{
		if (!list.Contains(this))
		{
			list.Add(this);
		}
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	void Start()
	{
		if (!mStarted)
		{
			mStarted = true;
			mIsActive = startsActive;
			if (activeSprite != null)
			{
				activeSprite.alpha = mIsActive ? 1f : 0f;
			}
		}
	}

	/// <summary>
	/// A click flips the toggle (in a group, it only turns it on unless none may be on).
	/// </summary>
	void OnClick()
	{
		if (enabled)
		{
			value = !value;
		}
	}
}
