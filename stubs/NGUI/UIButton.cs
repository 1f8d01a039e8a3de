// Stand-in for NGUI's UIButton: runs its onClick list when its object is clicked.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	/// <summary>
	/// The button whose onClick list is running; null otherwise.
	/// </summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField]
	bool mEnabledWithoutCollider = true;

	/// <summary>
	/// Whether the button takes clicks: the component is enabled and its collider (when it has one)
	/// is on. Setting it switches the collider and the Normal/Disabled state.
	/// </summary>
	public bool isEnabled
	{
		get
		{
			if (!enabled)
			{
				return false;
			}
			var col = GetComponent<Collider>();
			if (col != null)
			{
				return col.enabled;
			}
			return mEnabledWithoutCollider;
		}
		set
		{
			var col = GetComponent<Collider>();
			if (col != null)
			{
				col.enabled = value;
			}
			else
			{
				mEnabledWithoutCollider = value;
			}
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	protected override void OnPress(bool isPressed)
	{
		if (isEnabled)
		{
			base.OnPress(isPressed);
		}
	}

	/// <summary>
	/// The click message: runs onClick when the button is enabled.
	/// </summary>
	protected virtual void OnClick()
	{
		if (current != null || !isEnabled)
		{
			return;
		}
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = null;
		}
	}
}
