using System;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using DRARITEC.Patrol.Advertising;
using UnityEngine;

namespace DRARITEC.AppodealAds
{
    /// <summary>
    /// Rewarded video for the ads billboard and the daily "watch ads" quest. A video can be shown
    /// when Appodeal has one loaded and the remote config allows another view in the current period.
    /// </summary>
    public class AppodealWrapper : MonoBehaviour, IRewardedVideoAdListener
    {
        [SerializeField]
        private string _appKey = "";

        private AppodealPatrolConfig _config;
        private bool _videoLoaded;
        private bool _canBeShowed;

        /// <summary>
        /// Raised when CanBeShowed may have changed.
        /// </summary>
        public event Action BannerAvailabilityStateChanged;

        /// <summary>
        /// Raised after a shown video is closed; the view has already been counted.
        /// </summary>
        public event Action BannerClosed;

        /// <summary>
        /// Raised when VideoIsAvailable changes.
        /// </summary>
        public event Action VideoAvailabilityStateChanged;

        /// <summary>
        /// Appodeal has a video loaded.
        /// </summary>
        public bool VideoIsAvailable
        {
            get { return _videoLoaded; }
        }

        /// <summary>
        /// A video is loaded and the config allows showing it now.
        /// </summary>
        public bool CanBeShowed
        {
            get { return _videoLoaded && _config != null && _config.CanShowVideo(DateTime.UtcNow); }
        }

        public UserSettings UserSettings
        {
            get { return Appodeal.getUserSettings(); }
        }

        public void Awake()
        {
            _config = new AppodealPatrolConfig(DateTime.UtcNow);
            _config.OnConfigLoaded += NotifyAvailabilityIfChanged;
            Appodeal.setRewardedVideoCallbacks(this);
            Appodeal.initialize(_appKey, Appodeal.REWARDED_VIDEO);
            StartCoroutine(_config.UpdateConfig());
        }

        /// <summary>
        /// False when no video can be shown now; otherwise the video is shown and BannerClosed
        /// follows when it is closed.
        /// </summary>
        public bool ShowVideo()
        {
            if (!_videoLoaded || _config == null || !_config.ShowVideoIfAvailable(DateTime.UtcNow))
            {
                return false;
            }
            return Appodeal.show(Appodeal.REWARDED_VIDEO);
        }

        public void onRewardedVideoLoaded()
        {
            SetVideoLoaded(true);
        }

        public void onRewardedVideoFailedToLoad()
        {
            SetVideoLoaded(false);
        }

        public void onRewardedVideoShown()
        {
            Debug.Log("[Appodeal] Video shown");
            SetVideoLoaded(false);
        }

        public void onRewardedVideoClosed()
        {
            Debug.Log("[Appodeal] Video closed");
            // The view counts toward the config's limit for the current period.
            _config.OnVideoEnd();
            PlayerPrefs.Save();
            if (BannerClosed != null)
            {
                BannerClosed();
            }
            NotifyAvailabilityIfChanged();
        }

        private void SetVideoLoaded(bool loaded)
        {
            if (_videoLoaded != loaded)
            {
                _videoLoaded = loaded;
                if (VideoAvailabilityStateChanged != null)
                {
                    VideoAvailabilityStateChanged();
                }
            }
            NotifyAvailabilityIfChanged();
        }

        private void NotifyAvailabilityIfChanged()
        {
            var canBeShowed = CanBeShowed;
            if (canBeShowed != _canBeShowed)
            {
                _canBeShowed = canBeShowed;
                if (BannerAvailabilityStateChanged != null)
                {
                    BannerAvailabilityStateChanged();
                }
            }
        }
    }
}
