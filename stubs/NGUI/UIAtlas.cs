// Stand-in for NGUI's UIAtlas and UISpriteData: the named sprites one atlas texture holds.
using System;
using System.Collections.Generic;
using DRARITEC.Multiresolution;
using NGUI.AtlasGenerator;
using NGUI.Multiresolution;
using UnityEngine;

/// <summary>
/// Where one sprite lies in its atlas, in pixels.
/// </summary>
[Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int width;
	public int height;
}

public class UIAtlas : MonoBehaviour
{
	[SerializeField]
	List<UISpriteData> mSprites = new List<UISpriteData>();
	[SerializeField]
	float mPixelSize = 1f;
	[SerializeField]
	UIAtlas mReplacement;

	/// <summary>
	/// Where the versions of this atlas for each screen resolution are; null for a plain atlas.
	/// </summary>
	public AtlasProperties multiresolution;

	/// <summary>
	/// The sprites; those of the replacement atlas when one is set.
	/// </summary>
	public List<UISpriteData> spriteList
	{
		get { return mReplacement != null ? mReplacement.spriteList : mSprites; }
	}

	public float pixelSize
	{
		get { return mReplacement != null ? mReplacement.pixelSize : mPixelSize; }
	}

	/// <summary>
	/// Another atlas that stands in for this one (e.g. the same sprites at another resolution).
	/// </summary>
	public UIAtlas replacement
	{
		get { return mReplacement; }
		set
		{
			var rep = value;
			for (var a = rep; a != null; a = a.mReplacement)
			{
				if (a == this)
				{
					rep = null;
					break;
				}
			}
			mReplacement = rep;
		}
	}

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		var sprites = spriteList;
		if (sprites == null)
		{
			return null;
		}
		foreach (var sp in sprites)
		{
			if (sp != null && sp.name == name)
			{
				return sp;
			}
		}
		return null;
	}

	public List<string> GetListOfSprites()
	{
		var names = new List<string>();
		var sprites = spriteList;
		if (sprites != null)
		{
			foreach (var sp in sprites)
			{
				if (sp != null && !string.IsNullOrEmpty(sp.name))
				{
					names.Add(sp.name);
				}
			}
		}
		return names;
	}

	/// <summary>
	/// Points the replacement at this atlas's version for the current screen resolution, when the
	/// atlas has multiresolution properties and that version can be loaded.
	/// </summary>
	public void ForceUpdateMultiresolution()
	{
		if (multiresolution == null || string.IsNullOrEmpty(multiresolution.name))
		{
			return;
		}
		var resolved = MultiresolutionManagerSingleton.Instance.ResolveAtlas(mReplacement, multiresolution);
		if (resolved != null)
		{
			replacement = resolved;
		}
	}
}
