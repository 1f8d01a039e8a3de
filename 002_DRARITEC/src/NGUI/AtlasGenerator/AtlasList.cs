using System.Collections.Generic;
using UnityEngine;

namespace NGUI.AtlasGenerator
{
	/// <summary>
	/// The game's atlases, so that a sprite can be drawn knowing only its texture name.
	/// </summary>
	public class AtlasList : ScriptableObject
	{
		public List<UIAtlas> atlases = new List<UIAtlas>();

		private Dictionary<string, UIAtlas> _byTextureName;
		private int _indexedSprites = -1;

		/// <summary>
		/// The atlas holding a sprite of that name; null when none does. With several, the first in
		/// the list wins.
		/// </summary>
		public UIAtlas GetAtlasByTextureName(string textureName)
		{
			if (string.IsNullOrEmpty(textureName) || atlases == null)
			{
				return null;
			}

			if (_byTextureName == null || _indexedSprites != CountSprites())
			{
				BuildIndex();
			}

			UIAtlas atlas;
			if (_byTextureName.TryGetValue(textureName, out atlas) && atlas != null)
			{
				return atlas;
			}
			return null;
		}

		private int CountSprites()
		{
			var count = 0;
			foreach (var atlas in atlases)
			{
				if (atlas != null && atlas.spriteList != null)
				{
					count += atlas.spriteList.Count + 1;
				}
			}
			return count;
		}

		private void BuildIndex()
		{
			_byTextureName = new Dictionary<string, UIAtlas>();
			foreach (var atlas in atlases)
			{
				if (atlas == null)
				{
					continue;
				}
				foreach (var spriteName in atlas.GetListOfSprites())
				{
					if (!_byTextureName.ContainsKey(spriteName))
					{
						_byTextureName.Add(spriteName, atlas);
					}
				}
			}
			_indexedSprites = CountSprites();
		}
	}
}
