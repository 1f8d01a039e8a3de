/*
 * Shows a timed offer popup whose progress bar drains from 1 to 0 between the offer's start and
 * end times. InitOfferPanel sets the times, text and icon and activates the object, after which
 * Update recalculates the bar and timer each frame. StopOffer hides the panel and halts the
 * countdown, either when called from outside or when Update finds the end time has passed.
 */
using System;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Helpers;
using DRARITEC.Patrol.TimeManagement;
using NGUI.AtlasGenerator;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    /// <summary>
    /// Отображает всплывашку с оффером
    /// </summary>
    public class OfferPanel : MonoBehaviour
    {
        [SerializeField] private UILabel _offerName;
        [SerializeField] private UILabel _offerTimer;
        [SerializeField] private UISprite _offerIcon;
        [SerializeField] private UIProgressBar _offerProgress;

        private bool _endOfferProgress;
        private DateTime _targetOfferTime;
        private DateTime _offerStartTime;

        /// <summary>
        /// When this is null, Update falls back to DateTime.UtcNow.
        /// </summary>
        private ICurrentTimeProvider _currentTimeProvider;

        public void InitOfferPanel(string offerName, DateTime offerEnd, DateTime offerStart, string hudIcon, AtlasList atlasList, ICurrentTimeProvider currentTimeProvider)
        {
            _currentTimeProvider = currentTimeProvider;
            _offerProgress.value = 1f;
            _targetOfferTime = offerEnd;
            // Clearing the flag lets Update resume the countdown for a panel that was stopped
            // earlier.
            _endOfferProgress = false;
            _offerStartTime = offerStart;

            _offerName.SetText(Localization.Get(offerName));
            gameObject.SetActive(true);

            // Keeps the current atlas when no atlas holds the icon, but sets the sprite name
            // either way.
            UIAtlas atlas = atlasList.GetAtlasByTextureName(hudIcon);
            if (atlas != null)
            {
                _offerIcon.atlas = atlas;
            }
            _offerIcon.spriteName = hudIcon;
        }

        private void Update()
        {
            if (_endOfferProgress)
            {
                return;
            }
            DateTime now = DateTime.UtcNow;
            if (_currentTimeProvider != null)
            {
                now = _currentTimeProvider.CurrentTimeUtc;
            }
            if (!_endOfferProgress)
            {
                if (_targetOfferTime <= now)
                {
                    _offerProgress.value = 0f;
                    StopOffer();
                }
                else
                {
                    var totalTime = (_targetOfferTime - _offerStartTime).TotalMilliseconds;
                    // The bar shows the remaining fraction: start 0 s, end 100 s and now 25 s give
                    // 1 - 0.25 = 0.75 and a timer of 75 seconds.
                    _offerProgress.value =  1f - (float)((now - _offerStartTime).TotalMilliseconds / totalTime);
                    _offerTimer.text = TimeToStringConverter.SecondsToString((int)(_targetOfferTime - now).TotalSeconds);
                }
            }
        }

        public void StopOffer()
        {
            gameObject.SetActive(false);
            _endOfferProgress = true;
        }
    }
}
