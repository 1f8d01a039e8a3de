/*
 * Menu panel that offers a rewarded video. It shows one of two indicators depending on whether the
 * ads wrapper can show a video, and grants hard currency when a shown video is closed. The
 * wrapper's events only set flags under a lock, and Update applies them, so indicator changes and
 * rewards happen in Unity's update loop. ShowVideo first checks the Android storage permission and
 * network reachability, and reports each failure through a text-key alert.
 */
using System.Collections.Generic;
using UnityEngine;

using DRARITEC.AppodealAds;
using DRARITEC.Patrol.UI;
using DRARITEC.Patrol.Warning;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Trade;

using UnityDI;
using UnityDI.SceneObjectBinding;

namespace DRARITEC.Patrol.Advertising
{
    /// <summary>
    /// Компонент панели рекламы (панели в меню).
    /// </summary>
    public class AdsBillboard : SceneObject, IDependent
    {
        public GameObject AvailableIndicator;
        public GameObject NonAvailableIndicator;
        private object _locker = new object();
        private bool _needToUpdateState = false;
        private bool _needToGainCurrency = false;

        [Dependency]
        public AppodealWrapper AppodealWrapper { private get; set; }

        [Dependency]
        public RewardMediator RewardMediator { private get; set; }

        [Dependency]
        public CurrencyModel CurrencyModel { private get; set; }

        [Dependency]
        public AllertHelper AlertHelper { private get; set; }


        /// <summary>
        /// Sets the indicators once from the current state, then subscribes. OnDestroy removes both
        /// handlers so that the wrapper stops calling into a destroyed component.
        /// </summary>
        public void OnInjected()
        {
            AvailableIndicator.SetActive(AppodealWrapper.CanBeShowed);
            NonAvailableIndicator.SetActive(!AppodealWrapper.CanBeShowed);

            AppodealWrapper.BannerAvailabilityStateChanged += OnChangeState;
            AppodealWrapper.BannerClosed += OnBannerClosed;
        }

        public void OnDestroy()
        {
            AppodealWrapper.BannerAvailabilityStateChanged -= OnChangeState;
            AppodealWrapper.BannerClosed -= OnBannerClosed;
        }

        public void ShowVideo()
        {
            // With permission granted, the no-internet alert takes priority; a false result from
            // ShowVideo means no video is ready yet.
            if(UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    AlertHelper.ShowNoInternet();
                }
                else if (!AppodealWrapper.ShowVideo())
                {
                    AlertHelper.ShowSimpleAllert("SCRIPTABLE_TEXTDB_TEXT_ADSBILLBOARDWAITFORVIDEOLOAD");
                }
            }
            else if(PlayerPrefs.HasKey("PermissionAlwaysDenied") && PlayerPrefs.GetInt("PermissionAlwaysDenied") < 0)
            {
                // The permission request is offered only when the stored "PermissionAlwaysDenied"
                // value is negative. A permanent denial stores 1, which sends later calls to the
                // unavailable alert.
                AlertHelper.ShowSimpleAllertWithRun("SCRIPTABLE_TEXTDB_TEXT_ADSBILLBOARDASKFORSDCARDREAD", () =>
                {
                    UniAndroidPermission.RequestPremission(AndroidPermission.WRITE_EXTERNAL_STORAGE,
                                                           OnPermitted,
                                                           OnPermissionDenied);
                });
            }
            else
            {
                AlertHelper.ShowSimpleAllert("SCRIPTABLE_TEXTDB_TEXT_ADSBILLBOARDFUNCUNAVAILABLE");
            }
        }

        private void OnChangeState()
        {
            lock(_locker)
            {
                _needToUpdateState = true;
            }
        }

        private void OnBannerClosed()
        {
            lock(_locker)
            {
                // This is a bool flag, so several closings before the next Update produce a single
                // grant.
                _needToGainCurrency = true;
            }
        }

        private void OnPermitted()
        {
        }

        private void OnPermissionDenied(bool always)
        {
            if (always)
            {
                AlertHelper.ShowSimpleAllert("SCRIPTABLE_TEXTDB_TEXT_ADSBILLBOARDFUNCUNAVAILABLE");
                PlayerPrefs.SetInt("PermissionAlwaysDenied", 1);
            }
        }

        public void Update()
        {
            lock(_locker)
            {
                if (_needToUpdateState)
                {
                    AvailableIndicator.SetActive(AppodealWrapper.CanBeShowed);
                    NonAvailableIndicator.SetActive(!AppodealWrapper.CanBeShowed);
                    _needToUpdateState = false;
                }

                if (_needToGainCurrency)
                {
                    // Each handled closing adds 3 hard currency to the model and passes the same
                    // amount, keyed "Hard", to RewardMediator.
                    CurrencyModel.GainCurrency(3, CurrencyType.Hard);
                    var rewardDictionary = new Dictionary<string, int>
                    {
                        { "Hard", 3}
                    };
                    RewardMediator.InitReward(rewardDictionary);
                    _needToGainCurrency = false;
                }
            }
        }
    }
}
