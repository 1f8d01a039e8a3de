// Stand-in for NGUI's UIFont: a bitmap font, optionally replaced by another at run time.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	[SerializeField]
	UIFont mReplacement;

	/// <summary>
	/// Another font that stands in for this one (e.g. the same font at another resolution).
	/// </summary>
	public UIFont replacement
	{
		get { return mReplacement; }
		set
		{
			var rep = value;
			for (var f = rep; f != null; f = f.mReplacement)
			{
				if (f == this)
				{
					rep = null;
					break;
				}
			}
			mReplacement = rep;
		}
	}
}
