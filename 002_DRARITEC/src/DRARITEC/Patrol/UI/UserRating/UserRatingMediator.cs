using System.Linq;
using System.Collections.Generic;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.System;
using DRARITEC.Patrol.Warning;
using UnityDI;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace DRARITEC.Patrol.UI.UserRating
{
    public class UserRatingMediator : IGuiPanel
    {
        [Dependency]
        public PrefabsProvider PrefabsProvider { private get; set; }

        [Dependency]
        public QuestsModel QuestsModel { private get; set; }

        [Dependency] public AllertHelper AllertHelper { private get; set; }

        public GuiPanelID GuiPanelId
        {
            get { return GuiPanelID.UserRating; }
        }

        private UserRatingView _userRatingView;
        private FeedbackPopup _feedbackState;
        private UniWebView _webView;
        public void Show()
        {
        }

        public void Hide()
        {
            _userRatingView.gameObject.SetActive(false);
        }

        public void Initialize(Transform uiRoot)
        {
            _userRatingView = NGUITools.AddChild(uiRoot.gameObject, PrefabsProvider.UserRating.Value).GetComponent<UserRatingView>();
            _userRatingView.Init(string.Empty, string.Empty,string.Empty);

            _feedbackState = _userRatingView.GetFeedbackState();
            _webView = _feedbackState.UniWebView;
            _webView.OnLoadBegin += OnLoadBegin;
            QuestsModel.OnQuestPassed += CheckQuestStatus;
            
            _userRatingView.GoToStore += OpenStoreUrl;
            _userRatingView.GoToFeedback += OpenFeedbackForm;
        }

        private void CheckQuestStatus(IQuest quest)
        {
            if (!IsShowReview() && IsNotStartQuest(quest))
            {
                ShowReview();
            }
        }

        private bool IsNotStartQuest(IQuest quest)
        {
            var id = quest.Id;
            if (id != "Tutorial" && id != "Tutorial_park" && id != "UL_City_ParkGate" && id != "Tutorial2")
            {
                return true;
            }

            if (id == "Tutorial2")
            {
                List<CollectibleParam> itemsParams = quest.CollectibleParams;
 
                if (itemsParams != null)
                {
                    CollectibleParam collectibleParam = itemsParams.FirstOrDefault();
                    if (collectibleParam != null)
                    {
                        return true;
                    }
                }
            }
            
            return false;
        }

        private void ShowReview()
        {
            _userRatingView.gameObject.SetActive(true);
            _userRatingView.ShowReview();
            PlayerPrefs.SetInt("ReviewShow", 1);
            PlayerPrefs.Save();
        }

        private bool IsShowReview()
        {
            var show = 0;
            if (PlayerPrefs.HasKey("ReviewShow"))
            {
                show = PlayerPrefs.GetInt("ReviewShow");
            }

            return show == 1;
        }

        public void OpenFeedbackForm()
        {
            Application.OpenURL("mailto:support@studio.example");
        }

        public void OnLoadBegin(UniWebView webview, string currentUrl)
        {
            if (_feedbackState.HideAfterRedirect && currentUrl.CompareTo(_feedbackState.RedirectUrl) == 0)
            {
                _webView.Hide(false, UniWebViewTransitionEdge.None, 0.4f);
            }
        }

        private void OpenStoreUrl()
        {
            var url = string.Empty;
#if UNITY_ANDROID
            url = "market://details?id=com.example.game";
#endif
            Application.OpenURL(url);
        }

    }

}
