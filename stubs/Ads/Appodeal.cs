// Stand-in for the Appodeal ads plug-in (AppodealAds.Unity.Api.Appodeal): a shown video reports shown and closed.
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Api
{
	public static class Appodeal
	{
		public const int REWARDED_VIDEO = 128;

		private static int _initializedTypes;
		private static bool _videoLoaded;
		private static IRewardedVideoAdListener _videoListener;
		private static UserSettings _userSettings = new UserSettings();

		/// <summary>
		/// How many videos were shown since start or the last Reset.
		/// </summary>
		public static int ShownVideosCount { get; private set; }

		public static void initialize(string appKey, int adTypes)
		{
			Debug("initialize " + adTypes);
			_initializedTypes |= adTypes;
			if ((adTypes & REWARDED_VIDEO) != 0)
			{
				LoadVideo();
			}
		}

		public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
		{
			_videoListener = listener;
			if (_videoLoaded && _videoListener != null)
			{
				_videoListener.onRewardedVideoLoaded();
			}
		}

		public static bool isLoaded(int adTypes)
		{
			return (adTypes & REWARDED_VIDEO) != 0 && _videoLoaded;
		}

		/// <summary>
		/// Shows a loaded video: the listener hears shown and closed before this returns, then the
		/// next video loads. False, with no callback, when none is loaded.
		/// </summary>
		public static bool show(int adTypes)
		{
			if (!isLoaded(adTypes))
			{
				Debug("show " + adTypes + ": nothing loaded");
				return false;
			}

			_videoLoaded = false;
			ShownVideosCount++;
			Debug("video shown");
			if (_videoListener != null)
			{
				_videoListener.onRewardedVideoShown();
				_videoListener.onRewardedVideoClosed();
			}
			LoadVideo();
			return true;
		}

		public static UserSettings getUserSettings()
		{
			return _userSettings;
		}

		private static void LoadVideo()
		{
			if ((_initializedTypes & REWARDED_VIDEO) == 0)
			{
				return;
			}
			_videoLoaded = true;
			if (_videoListener != null)
			{
				_videoListener.onRewardedVideoLoaded();
			}
		}

		private static void Debug(string message)
		{
			UnityEngine.Debug.Log("[Appodeal stand-in] " + message);
		}
	}
}
