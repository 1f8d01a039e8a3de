/*
 * Relays the popup's NGUI confirm, cancel and close buttons to plain C# events that owners such as
 * UserRatingView subscribe to. Each wrapper delegate is created once, added on enable and removed
 * on disable, so a button's list holds at most one copy of it.
 */
using System;
using UnityEngine;

namespace DRARITEC.Patrol.UI.UserRating
{
    public class BaseReviewPopup : MonoBehaviour
    {
        [SerializeField]
        private UILabel _popUpText;
        [SerializeField]
        private UIButton _confirm;
        [SerializeField]
        private UIButton _cancel;
        [SerializeField]
        private UIButton _close;

        /// <summary>
        /// The empty default handlers let the wrappers invoke each event without a null check, even
        /// with no subscribers.
        /// </summary>
        public event Action OnConfirmClick = () => {};
        public event Action OnCancelClick = () => {};
        public event Action OnCloseClick = () => {};

        private EventDelegate _confirmCallback;
        private EventDelegate _cancelCallback;
        private EventDelegate _closeCallback;
        private EventDelegate _rememberLaterCallback;

        public void OnEnable()
        {
            // Reusing the same EventDelegate instance is what lets Remove in OnDisable find and
            // detach it.
            if (_confirmCallback == null)
            {
                _confirmCallback = new EventDelegate(() => { OnConfirmClick(); });
            }

            if (_cancelCallback == null)
            {
                _cancelCallback = new EventDelegate(() => { OnCancelClick(); });
            }

            if (_closeCallback == null)
            {
                _closeCallback = new EventDelegate(() => { OnCloseClick(); });
            }

            if (_rememberLaterCallback == null)
            {
                _rememberLaterCallback = new EventDelegate(() => { OnCloseClick(); });
            }

            _confirm.onClick.Add(_confirmCallback);
            _cancel.onClick.Add(_cancelCallback);
            _close.onClick.Add(_closeCallback);
        }

        public void OnDisable()
        {
            _confirm.onClick.Remove(_confirmCallback);
            _cancel.onClick.Remove(_cancelCallback);
            _close.onClick.Remove(_closeCallback);
        }
        
        public void SetPopupText(string text)
        {
            _popUpText.text = text;
        }
    }
}
