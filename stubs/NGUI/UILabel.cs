// Stand-in for NGUI's UILabel: a widget that shows a line or block of text.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField]
	string mText = "";

	/// <summary>
	/// The text shown; never null.
	/// </summary>
	public string text
	{
		get { return mText; }
		set
		{
			var v = value ?? "";
			if (mText != v)
			{
				mText = v;
				MarkAsChanged();
			}
		}
	}

	public override string ToString()
	{
		return mText;
	}
}
