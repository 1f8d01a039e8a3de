/*
 * Runs a rating prompt built from review, store and feedback popups, with at most one shown at a
 * time. Confirming the review opens the store popup and cancelling it opens the feedback popup;
 * confirming either of those raises GoToStore or GoToFeedback and closes everything, as does any
 * close or remaining cancel. Init must run first, since ShowElementByName ignores calls until
 * then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Patrol.UI.UserRating
{
    public class UserRatingView : MonoBehaviour
    {
        public event Action GoToStore;
        public event Action GoToFeedback;


        [SerializeField]
        private BaseReviewPopup _reviewPopup;

        [SerializeField]
        private BaseReviewPopup _storePopup;

        [SerializeField]
        private FeedbackPopup _feedbackPopup;

        private bool _isInit;

        /// <summary>
        /// Filled by Init; ShowElementByName compares each object's name to the requested one.
        /// </summary>
        private List<GameObject> _userRatingWindows;

        public FeedbackPopup GetFeedbackState()
        {
            return _feedbackPopup;
        }

        public void OnEnable()
        {
            // Added on enable and removed in OnDisable with the same method groups, so re-enabling
            // does not stack handlers.
            _reviewPopup.OnConfirmClick += ShowStore;
            _reviewPopup.OnCancelClick += ShowFeedBack;
            _storePopup.OnConfirmClick += RedirectToStore;
            _storePopup.OnCancelClick += CloseAll;
            _feedbackPopup.OnConfirmClick += RedirectToFeedback;
            _feedbackPopup.OnCancelClick += CloseAll;
            _reviewPopup.OnCloseClick += CloseAll;
            _storePopup.OnCloseClick += CloseAll;
            _feedbackPopup.OnCloseClick += CloseAll;
        }

        public void OnDisable()
        {
            _reviewPopup.OnConfirmClick -= ShowStore;
            _reviewPopup.OnCancelClick -= ShowFeedBack;
            _storePopup.OnConfirmClick -= RedirectToStore;
            _storePopup.OnCancelClick -= CloseAll;
            _feedbackPopup.OnConfirmClick -= RedirectToFeedback;
            _feedbackPopup.OnCancelClick -= CloseAll;
            _reviewPopup.OnCloseClick -= CloseAll;
            _storePopup.OnCloseClick -= CloseAll;
            _feedbackPopup.OnCloseClick -= CloseAll;
        }

        public void Init(string reviewLabel, string storeLabel, string feedbackLabel)
        {
            if (!string.IsNullOrEmpty(reviewLabel))
            {
                _reviewPopup.SetPopupText(reviewLabel);
            }

            if (!string.IsNullOrEmpty(storeLabel))
            {
                _storePopup.SetPopupText(storeLabel);
            }

            if (!string.IsNullOrEmpty(feedbackLabel))
            {
                _feedbackPopup.SetPopupText(feedbackLabel);
            }

            // The objects are renamed to the exact strings ShowReview, ShowStore and ShowFeedBack
            // pass, so the match does not depend on the prefab's own names.
            _reviewPopup.name = "ReviewPopup";
            _storePopup.name = "StorePopup";
            _feedbackPopup.name = "FeedbackPopup";
            _userRatingWindows = new List<GameObject>();
            _userRatingWindows.Add(_reviewPopup.gameObject);
            _userRatingWindows.Add(_storePopup.gameObject);
            _userRatingWindows.Add(_feedbackPopup.gameObject);
            _isInit = true;
            // Starts with every popup hidden.
            CloseAll();
        }

        public void ShowReview()
        {
            ShowElementByName("ReviewPopup");
        }

        private void ShowStore()
        {
            ShowElementByName("StorePopup");
        }

        private void ShowFeedBack()
        {
            ShowElementByName("FeedbackPopup");
        }

        private void RedirectToStore()
        { 
            // Raised without a null check; UserRatingMediator subscribes to both GoToStore and
            // GoToFeedback in its Initialize.
            GoToStore();
            CloseAll();
        }

        private void RedirectToFeedback()
        {
            GoToFeedback();
            CloseAll();
        }

        private void CloseAll()
        {
            // The empty string matches none of the three names set in Init, so every popup is
            // deactivated.
            ShowElementByName(string.Empty);
        }

        private void ShowElementByName(string nameElement)
        {
            if (_isInit)
            {
                foreach (var gameObject in _userRatingWindows)
                {
                    if (gameObject.name == nameElement)
                    {
                        gameObject.SetActive(true);
                    }
                    else
                    {
                        gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
