// Stand-in for the Unity engine: Application, plain values set by EngineHost.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath
		{
			get
			{
				string path = Path.GetFullPath(EngineHost.PersistentDataPath);
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string temporaryCachePath
		{
			get
			{
				string path = Path.Combine(persistentDataPath, "cache");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static RuntimePlatform platform
		{
			get { return EngineHost.Platform; }
		}

		public static bool isPlaying
		{
			// Fixed true here; in the Unity editor Unity gives false outside Play mode.
			get { return true; }
		}

		public static string version
		{
			get { return EngineHost.ApplicationVersion; }
		}

		public static string bundleIdentifier
		{
			get { return EngineHost.BundleIdentifier; }
		}

		public static SystemLanguage systemLanguage
		{
			get { return EngineHost.SystemLanguage; }
		}

		public static NetworkReachability internetReachability
		{
			get { return EngineHost.InternetReachability; }
		}

		public static int targetFrameRate { get; set; } = -1;

		public static void OpenURL(string url)
		{
			// Only records and logs the URL; Unity opens it.
			EngineHost.OpenedUrls.Add(url);
			Debug.Log("OpenURL: " + url);
		}

		// Raises OnApplicationQuit on every script, saves PlayerPrefs and tells the host to stop.
		public static void Quit()
		{
			if (EngineHost.QuitRequested)
			{
				return;
			}
			EngineHost.QuitRequested = true;
			EngineHost.RaiseApplicationQuit();
			PlayerPrefs.Save();
		}
	}
}
