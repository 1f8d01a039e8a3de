using System;

namespace NGUI.AtlasGenerator
{
	/// <summary>
	/// Names one generated atlas and where its version for each resolution lies under Resources:
	/// "{resourceFolder}/{resolution}/{name}_{resolution}". The file name is also the name of the
	/// atlas object, which is how a loaded atlas is recognised.
	/// </summary>
	[Serializable]
	public class AtlasProperties
	{
		public string name;
		public string resourceFolder = "Atlases";

		public string AtlasResourceFile(string resolutionName)
		{
			return name + "_" + resolutionName;
		}

		public string AtlasResourcePath(string resolutionName)
		{
			var file = AtlasResourceFile(resolutionName);
			if (string.IsNullOrEmpty(resourceFolder))
			{
				return resolutionName + "/" + file;
			}
			return resourceFolder.TrimEnd('/') + "/" + resolutionName + "/" + file;
		}
	}
}
