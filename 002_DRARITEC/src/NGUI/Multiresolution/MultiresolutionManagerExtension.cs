/*
 * Finds the UIAtlas to use for an atlas description at the manager's current resolution, falling
 * back to other resolutions. ResolveAtlas sets the order of resolutions to try, and GetAtlas
 * checks each one. GetAtlas reuses the atlas already passed in when its name matches, and
 * otherwise loads a prefab from Resources.
 */
using System.Linq;
using DRARITEC.Multiresolution;
using UnityEngine;
using NGUI.AtlasGenerator;

namespace NGUI.Multiresolution
{
	public static class MultiresolutionManagerExtension
	{
		public static UIAtlas ResolveAtlas(this IMultiresolutionManager manager, UIAtlas currentAtlas, AtlasProperties props)
		{
			if (manager.AvailableResolutionData == null || manager.CurrentResolution == null)
			{
				return null;
			}

			if (props == null)
			{
				return null;
			}

			// The current resolution is taken out here and put back at index 0 below, so it is
			// always tried first.
			var resolutionscandidates = manager.AvailableResolutionData.Where(x => x != manager.CurrentResolutionData).ToList();

			// The other resolutions run from smallest PixelSize to largest; with the current one
			// at 2 and others at 4 and 1, the order tried is 2, 1, 4.
			resolutionscandidates.Sort((x, y) =>(x.PixelSize < y.PixelSize)? -1 : 1);

			resolutionscandidates.Insert(0, manager.CurrentResolutionData);

			foreach (var resolution in resolutionscandidates)
			{
				var atl = GetAtlas(currentAtlas, props, props.name, resolution.Name);
				if (atl != null)
				{
					return atl;
				}
			}

			Debug.LogError(string.Format("Can't find replacement atlas for \"{0}\"", props.name));
			return null;
		}
		
		private static UIAtlas GetAtlas(UIAtlas currentAtlas, AtlasProperties props, string name, string resolutionName)
		{
			var path = props.AtlasResourcePath(resolutionName);
			var file = props.AtlasResourceFile(resolutionName);

			// Matching the name against the resource file avoids a Resources.Load when the given
			// atlas already belongs to this resolution.
			if (currentAtlas != null && currentAtlas.name == file)
			{
				return currentAtlas;
			}

			var atlasGameObject = Resources.Load(path, typeof(GameObject)) as GameObject;
			var atlas = (atlasGameObject != null) ? atlasGameObject.GetComponent<UIAtlas>() : null;
			if (atlas != null)
			{
				return atlas;
			}

			return null;
		}
	}
}
