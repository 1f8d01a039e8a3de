// Stand-in for NGUI's UISprite: a widget that shows one named sprite of an atlas.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	[SerializeField]
	UIAtlas mAtlas;
	[SerializeField]
	string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set
		{
			if (mAtlas != value)
			{
				mAtlas = value;
				MarkAsChanged();
			}
		}
	}

	/// <summary>
	/// Name of the sprite in the atlas; kept as set even when the atlas has no such sprite.
	/// </summary>
	public string spriteName
	{
		get { return mSpriteName; }
		set
		{
			if (mSpriteName != value)
			{
				mSpriteName = value;
				MarkAsChanged();
			}
		}
	}

	/// <summary>
	/// Sizes the widget to the sprite's pixel size in the atlas.
	/// </summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mAtlas == null)
		{
			return;
		}
		var sp = mAtlas.GetSprite(mSpriteName);
		if (sp != null && sp.width > 0 && sp.height > 0)
		{
			var ps = mAtlas.pixelSize > 0f ? mAtlas.pixelSize : 1f;
			SetDimensions(Mathf.RoundToInt(sp.width * ps), Mathf.RoundToInt(sp.height * ps));
		}
	}

	public override string ToString()
	{
		return mSpriteName ?? "";
	}
}
