/*
 * Shows the subscription offer's price, chooses between a live purchase button and a disabled one,
 * and forwards clicks as three events without logic of its own.
 */
using System;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public class SubscriptionPurchaseView : global::UnityDI.SceneObjectBinding.SceneObject
    {
        [SerializeField]
        private UILabel _headerLabel;
        [SerializeField]
        private UIButton _purchaseButton;
        [SerializeField]
        private UIButton _disabledButton;
        [SerializeField]
        private UIButton _closeButton;
        [SerializeField]
        private UIButton _faderButton;
        [SerializeField]
        private UILabel _priceLabel;

        public event Action OnCloseClick;

        public event Action OnPurchaseClick;

        public event Action OnDisabledClick;

        /// <summary>
        /// Both the background fader and the close button raise OnCloseClick. The events have no
        /// default handlers, so a subscriber has to be attached before the first click.
        /// </summary>
        public void Start()
        {
            this._headerLabel.text = Localization.Get("SCRIPTABLE_TEXTDB_TEXT_SUBSCRIPTIONPURCHASEVIEW_SUBSCRIBITIONPODPISKA");
            this._faderButton.onClick.Add(new EventDelegate(() => this.OnCloseClick()));
            this._closeButton.onClick.Add(new EventDelegate(() => this.OnCloseClick()));
            this._purchaseButton.onClick.Add(new EventDelegate(() => this.OnPurchaseClick()));
            this._disabledButton.onClick.Add(new EventDelegate(() => this.OnDisabledClick()));
        }

        /// <summary>
        /// A null or empty price means the store price is unknown, so the disabled button replaces
        /// the purchase button; the label is set either way.
        /// </summary>
        public void Show(string subscriptionPrice)
        {
            this._priceLabel.text = subscriptionPrice;
            if (string.IsNullOrEmpty(subscriptionPrice))
            {
                this._purchaseButton.gameObject.SetActive(false);
                this._disabledButton.gameObject.SetActive(true);
            }
            else
            {
                this._purchaseButton.gameObject.SetActive(true);
                this._disabledButton.gameObject.SetActive(false);
            }
            this.gameObject.SetActive(true);
        }

        /// <summary>
        /// Deactivates the whole object; Show reactivates it.
        /// </summary>
        public void Hide()
        {
            this.gameObject.SetActive(false);
        }
    }
}
