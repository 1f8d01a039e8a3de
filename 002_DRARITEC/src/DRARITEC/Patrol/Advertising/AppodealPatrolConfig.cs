/*
 * Holds the rewarded video limits fetched as JSON from a remote config, and counts in PlayerPrefs
 * how many videos were watched in the current window. UpdateConfig is a coroutine that must finish
 * before any check can pass, because the checks return false until Updated is set. It fills in the
 * cooldown, view limit and enable flag, or fixed defaults when the response is empty or
 * unreadable, then raises OnConfigLoaded. The checks start a new window once the cooldown has
 * passed and allow a video while the count is below the limit; OnVideoEnd adds one to the count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;

using UnityEngine;

using Newtonsoft.Json;

using DRARITEC.AppodealAds;

namespace DRARITEC.Patrol.Advertising
{
    /// <summary>
    /// Конфигурация сервиса рекламы.
    /// </summary>
    public class AppodealPatrolConfig
    {
        /// <summary>
        /// PlayerPrefs key holding the start of the current viewing window, stored as
        /// invariant-culture text.
        /// </summary>
        public const string FirstAdsViewedTime = "FirstAdsViewed";
        /// <summary>
        /// PlayerPrefs key holding how many videos ended within the current window.
        /// </summary>
        public const string ViewedAdsCount = "ViewedAdsCount";

        private const string _root = "https://cdn.adconfig.example";
        private const string _fileName = "appodeal_patrol_config.json";
        /// <summary>
        /// Window length in seconds; 14000 when the remote config gives no usable value.
        /// </summary>
        private int _coolDown;
        private int _availableViewsCount;
        private bool _videoEnabled;
        /// <summary>
        /// Starts as an empty delegate, so invoking it never fails for lack of subscribers, and
        /// removing every subscriber still leaves the empty one in place.
        /// </summary>
        private Action _onConfigLoaded = () => {};
        private bool _updated;

        /// <summary>
        /// Запуск конфигурации, проверка настроек сохранения.
        /// </summary>
        /// <param name="currentTime">Текущее время.</param>
        public AppodealPatrolConfig(DateTime currentTime)
        {
            if(!PlayerPrefs.HasKey(FirstAdsViewedTime))
            {
                // Only the first run seeds the window; later constructions keep the stored start
                // and count. Invariant culture keeps the text parseable by DateTime.Parse whatever
                // the device locale.
                PlayerPrefs.SetString(FirstAdsViewedTime, currentTime.ToString(CultureInfo.InvariantCulture));
            }

            if(!PlayerPrefs.HasKey(ViewedAdsCount))
            {
                PlayerPrefs.SetInt(ViewedAdsCount, 0);
            }

            _updated = false;
        }

        /// <summary>
        /// Слушатель события, срабатывающего при загрузке конфигурации.
        /// </summary>
        public event Action OnConfigLoaded
        {
            // Synchronized locks on this instance, so adding and removing handlers from different
            // threads does not lose updates.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _onConfigLoaded += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _onConfigLoaded -= value; }
        }

        /// <summary>
        /// Доступность видео.
        /// </summary>
        public bool VideoEnabled
        {
            get
            {
                return _videoEnabled;
            }
        }

        /// <summary>
        /// Возможность вывести видео.
        /// </summary>
        /// <param name="currentTime">Текущее время.</param>
        /// <returns>True, если видео можно показать.</returns>
        public bool CanShowVideo(DateTime currentTime)
        {
            if (!Updated)
            {
                return false;
            }

            if (!VideoEnabled)
            {
                return false;
            }

            var firstShowTime = DateTime.Parse(PlayerPrefs.GetString(FirstAdsViewedTime), CultureInfo.InvariantCulture);

            var timeSpan = currentTime - firstShowTime;
            // Example: with cooldown 14000, limit 3 and 3 views counted, the result is false 10000
            // seconds after the window start. At 14001 seconds the window restarts, the count
            // becomes 0 and the result is true. So a check also writes PlayerPrefs.
            if(timeSpan.TotalSeconds > _coolDown)
            {
                PlayerPrefs.SetString(FirstAdsViewedTime, currentTime.ToString(CultureInfo.InvariantCulture));
                PlayerPrefs.SetInt(ViewedAdsCount, 0);
            }

            return PlayerPrefs.GetInt(ViewedAdsCount) < _availableViewsCount;
        }

        /// <summary>
        /// Проверка возможности вывести видео.
        /// </summary>
        /// <param name="currentTime">Текущее время.</param>
        /// <returns>True, если видео доступно.</returns>
        public bool ShowVideoIfAvailable(DateTime currentTime)
        {
            // Runs the same check as CanShowVideo, including the window reset, but logs each early
            // refusal as an error; it neither shows a video nor changes the count.
            if (!Updated)
            {
                Debug.LogError("[Appodeal_Patrol_Config]: Config is not loaded");
                return false;
            }

            if (!VideoEnabled)
            {
                Debug.LogError("[Appodeal_Patrol_Config]: Video is not enabled");
                return false;
            }

            var firstShowTime = DateTime.Parse(PlayerPrefs.GetString(FirstAdsViewedTime), CultureInfo.InvariantCulture);

            var timeSpan = currentTime - firstShowTime;
            if (timeSpan.TotalSeconds > _coolDown)
            {
                PlayerPrefs.SetString(FirstAdsViewedTime, currentTime.ToString(CultureInfo.InvariantCulture));
                PlayerPrefs.SetInt(ViewedAdsCount, 0);
            }

            return PlayerPrefs.GetInt(ViewedAdsCount) < _availableViewsCount;
        }

        /// <summary>
        /// Загрузка конфигурации с сервера.
        /// </summary>
        /// <returns>Корутина загрузки.</returns>
        public IEnumerator UpdateConfig()
        {
            // The config file sits under a folder named after the app's bundle identifier.
            var url = _root + "/" + Application.bundleIdentifier + "/" + _fileName;
            var wwwJson = new WWW(url);

            yield return wwwJson;

            if (!String.IsNullOrEmpty(wwwJson.text))
            {
                try
                {
                    var dataAsJson = JsonConvert.DeserializeObject<Dictionary<string, object>>(wwwJson.text);

                    // Each value goes through ToString and Parse, so a JSON number or a string
                    // both work. A missing key or an unparsable value throws into the catch, which
                    // overwrites all three fields with the defaults.
                    _coolDown = int.Parse(dataAsJson["CoolDown"].ToString());
                    _availableViewsCount = int.Parse(dataAsJson["AvailableViewsCount"].ToString());
                    _videoEnabled = bool.Parse(dataAsJson["VideoEnabled"].ToString());
                    _updated = true;

                    _onConfigLoaded();
                }
                catch (Exception ex)
                {
                    Debug.LogWarning("[Appodeal] Can't parse config: " + ex);
                    Debug.Log("[Appodeal] Config: " + wwwJson.text);

                    // Same fallback as for an empty response: 14000 seconds, 3 views, video on. On
                    // every path Updated becomes true and listeners are notified once per call.
                    _coolDown = 14000;
                    _availableViewsCount = 3;
                    _videoEnabled = true;
                    _updated = true;

                    _onConfigLoaded();
                }
            }
            else
            {
                _coolDown = 14000;
                _availableViewsCount = 3;
                _videoEnabled = true;

                _updated = true;

                _onConfigLoaded();
            }

            yield break;
        }

        /// <summary>
        /// Реакция на окончание вывода видео.
        /// </summary>
        public void OnVideoEnd()
        {
            // Adds one to the stored count; a later check resets it to 0 once the cooldown since
            // the window start has passed.
            PlayerPrefs.SetInt(ViewedAdsCount, PlayerPrefs.GetInt(ViewedAdsCount) + 1);
        }

        /// <summary>
        /// Признак загрузки конфигурации.
        /// </summary>
        public bool Updated
        {
            get
            {
                return _updated;
            }
        }
    }
}
