// Stand-in for NGUI's UITexture: a widget that shows a whole texture.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	[SerializeField]
	Texture mTexture;

	public Texture mainTexture
	{
		get { return mTexture; }
		set
		{
			if (mTexture != value)
			{
				mTexture = value;
				MarkAsChanged();
			}
		}
	}

	/// <summary>
	/// Sizes the widget to the texture's pixel size.
	/// </summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mTexture != null && mTexture.width > 0 && mTexture.height > 0)
		{
			SetDimensions(mTexture.width, mTexture.height);
		}
	}
}
