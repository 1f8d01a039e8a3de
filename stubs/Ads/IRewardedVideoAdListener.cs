// Stand-in for the Appodeal plug-in's rewarded-video listener (AppodealAds.Unity.Common).
namespace AppodealAds.Unity.Common
{
	public interface IRewardedVideoAdListener
	{
		void onRewardedVideoLoaded();

		void onRewardedVideoFailedToLoad();

		void onRewardedVideoShown();

		void onRewardedVideoClosed();
	}
}
