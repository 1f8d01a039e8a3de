/*
 * Serializable definition of a collectible group. It holds item ids, a weight, a level and flag
 * filters for location, light cycle, weather and unlock, along with cache links that supply its
 * full and mini textures.
 */
using System;
using DRARITEC.Patrol.Data.RuntimeCache;
using DRARITEC.Patrol.Nature;
using UnityEngine;

namespace DRARITEC.Patrol.Data.Definition
{
	[Serializable]
	public class CollectibleGroup
	{
		public string Name;
		public CollectibleGroupType GroupType;
		public string[] ItemsId;
		public string LocalizationNameKey;
		public int Weight;
		[EnumFlags]public Location Location;
		[EnumFlags]public LightCycle LightCycle;
		[EnumFlags]public Weather Weather;
		[EnumFlags]public UnlockID UnlockID;
		public UnlockID OpenLocation;
		public TextureCacheLink TextureCacheLink;
		public TextureCacheLink MiniTextureCacheLink;
		[ImageName]
		public string GroupSprite;
		public int Level;

		/// <summary>
		/// Both texture properties read the cache link's Value on every access.
		/// </summary>
		public Texture Texture { get { return TextureCacheLink.Value; } }
		public Texture MiniGamePhoto { get { return MiniTextureCacheLink.Value; } }

		public enum CollectibleGroupType
		{
			Familiars = 0,
			Plants = 1,
		}
	}
}
