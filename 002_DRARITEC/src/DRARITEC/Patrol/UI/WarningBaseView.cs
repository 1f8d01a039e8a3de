/*
 * Shows one alert dialog built from NGUI buttons and labels and reports the player's choice
 * through two events, ConfirmButtonClicked and CloseButtonClicked. Init resets the layout, fills
 * the labels, picks a two-button or one-button layout and then activates the object. Activation
 * runs OnEnable, which hooks the buttons' click lists, and Hide deactivates the object, which runs
 * OnDisable and unhooks them. The confirm and single buttons share one callback, and the close and
 * fader buttons share the other, so subscribers see only "confirm" or "close".
 */
namespace DRARITEC.Patrol.UI
{
    using global::System;
    using UnityEngine;

    /// <summary>
    /// Class is base element of all allerts. Not use not it, use WarningMediator to show allerts.
    /// </summary>
    public class WarningBaseView : MonoBehaviour
    {
        [SerializeField]
        private GameObject _redView;
        [SerializeField]
        private UIButton _oneButton;
        [SerializeField]
        private UILabel _oneButtonLabel;
        [SerializeField]
        private UILabel _warningLabel;
        [SerializeField]
        private UIButton _confirmButton;
        [SerializeField]
        private UILabel _confirmButtonLabel;
        [SerializeField]
        private UIButton _closeButton;
        [SerializeField]
        private UILabel _closeButtonLabel;
        [SerializeField]
        private UIButton _faderButton;
        [SerializeField]
        private GameObject _crystal;

        /// <summary>
        /// Created once and reused, so the instances removed in OnDisable are the same ones added
        /// in OnEnable.
        /// </summary>
        private EventDelegate _confirmCallback;
        private EventDelegate _closeCallback;

        /// <summary>
        /// Start as empty delegates so a click with no subscribers still has something to invoke.
        /// </summary>
        private Action _onConfirmButtonClick = () => { };
        private Action _onCloseButtonClick = () => { };

        public event Action ConfirmButtonClicked
        {
            add
            {
                _onConfirmButtonClick += value;
            }
            remove
            {
                _onConfirmButtonClick -= value;
            }
        }
        
        public event Action CloseButtonClicked
        {
            add
            {
                _onCloseButtonClick += value;
            }
            remove
            {
                _onCloseButtonClick -= value;
            }
        }

        /// <summary>
        /// These lambdas read the event fields at click time, so handlers added after the object
        /// was enabled are still called. Adding on every enable and removing on every disable keeps
        /// each button holding at most one copy of the callback.
        /// </summary>
        public void OnEnable()
        {
            if (this._confirmCallback == null)
            {
                this._confirmCallback = new EventDelegate(() => _onConfirmButtonClick());
            }
            if (this._closeCallback == null)
            {
                this._closeCallback = new EventDelegate(() => _onCloseButtonClick());
            }

            _confirmButton.onClick.Add(this._confirmCallback);
            _oneButton.onClick.Add(this._confirmCallback);
            _closeButton.onClick.Add(this._closeCallback);
            _faderButton.onClick.Add(this._closeCallback);
        }

        public void OnDisable()
        {
            _confirmButton.onClick.Remove(this._confirmCallback);
            _oneButton.onClick.Remove(this._confirmCallback);
            _closeButton.onClick.Remove(this._closeCallback);
            _faderButton.onClick.Remove(this._closeCallback);
        }

        /// <summary>
        /// Call order matters: Rebuild first clears the red view, the crystal and any earlier
        /// one-button layout, so nothing carries over from the previous alert.
        /// </summary>
        public void Init(bool isNormal, string warningText, string buttonOk, string buttonCancel, bool isCrystalShow = false)
        {
            this.Rebuild();
            buttonOk = Localization.Get(buttonOk);
            buttonCancel = Localization.Get(buttonCancel);

            this._warningLabel.text = warningText;

            // With no cancel text the alert uses the single button and hides both confirm and
            // close. The fader button still stays wired to the close callback.
            if (string.IsNullOrEmpty(buttonCancel))
            {
                Debug.Log("[Alert] " + warningText + " (" + buttonOk + ")");
                this._oneButton.gameObject.SetActive(true);
                this._confirmButton.gameObject.SetActive(false);
                this._closeButton.gameObject.SetActive(false);
                this._oneButtonLabel.text = buttonOk;
            }
            else
            {
                Debug.Log("[Alert] " + warningText + " (" + buttonOk + "/" + buttonCancel + ")");
                _confirmButtonLabel.text = buttonOk;
                _closeButtonLabel.text = buttonCancel;
            }

            // Only non-normal alerts switch on the red view. Rebuild has already turned it off for
            // normal ones.
            if (!isNormal)
            {
                this._redView.SetActive(true);
            }

            if (isCrystalShow)
            {
                this._crystal.SetActive(true);
            }

            // Done last, so OnEnable attaches the click handlers only after the labels and layout
            // are set.
            this.gameObject.SetActive(true);
        }

        public void Hide()
        {
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Restores the default two-button layout with the red view and crystal hidden.
        /// </summary>
        private void Rebuild()
        {
            this._redView.SetActive(false);
            this._crystal.SetActive(false);
            _confirmButton.gameObject.SetActive(true);
            _closeButton.gameObject.SetActive(true);
            _oneButton.gameObject.SetActive(false);
        }
    }
}
