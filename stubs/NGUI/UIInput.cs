// Stand-in for NGUI's UIInput: a text field whose value shows in its label.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	/// <summary>
	/// The input whose onChange or onSubmit list is running; null otherwise.
	/// </summary>
	public static UIInput current;

	public UILabel label;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField]
	protected string mValue = "";

	/// <summary>
	/// The text; setting a different one updates the label and runs onChange.
	/// </summary>
	public string value
	{
		get { return mValue; }
		set
		{
			var v = value ?? "";
			if (mValue == v)
			{
				return;
			}
			mValue = v;
			if (label != null)
			{
				label.text = v;
			}
			Run(onChange);
		}
	}

	void Run(List<EventDelegate> list)
	{
		var previous = current;
		current = this;
		try
		{
			EventDelegate.Execute(list);
		}
		finally
		{
			current = previous;
		}
	}
}
