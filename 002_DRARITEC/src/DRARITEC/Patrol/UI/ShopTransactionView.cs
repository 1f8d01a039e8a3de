/*
 * Renders the transaction dialog. StartTransaction fills in the ware icon, currency icon, texts
 * and collectible badge, and maps the selectable quantity onto an NGUI scroll bar with one step
 * per unit. Moving the bar or changing the maximum recomputes the chosen quantity and total price.
 * The confirm button reports that quantity through ConfirmButtonClicked, and the close, fader and
 * iterate buttons raise their own events. Button and scroll bar handlers are attached in Start.
 */
using System;
using DRARITEC.Patrol.Data.Definition;
using NGUI.AtlasGenerator;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public class ShopTransactionView : MonoBehaviour
    {
        public event Action<int> ConfirmButtonClicked = delegate { };
        public event Action CloseButtonClicked = delegate { };
        public event Action IterateLeftButtonClicked = delegate { };
        public event Action IterateRightButtonClicked = delegate { };

        [SerializeField] private UIButton _confirmButton;
        [SerializeField] private UIButton _closeButton;
        [SerializeField] private UIButton _faderButton;
        [SerializeField] private UIButton _faderCircleButton;
        [SerializeField] private UISprite _wareTexture;
        [SerializeField] private UISprite _currencyTexture;
        [SerializeField] private CollectableView _collectableView;
        [SerializeField] private UIWidget _scrollingContainer;
        [SerializeField] private UILabel _currentQuantityLabel;
        [SerializeField] private UILabel _maxQuantityLabel;
        [SerializeField] private UIScrollBar _quantityScrollBar;
        [SerializeField] private UILabel _totalPriceLabel;
        [SerializeField] private UILabel _infoLabel;
        [SerializeField] private UILabel _transactionLabel;
        [SerializeField] private UIButton _iterateLeftButton;
        [SerializeField] private UIButton _iterateRightButton;

        /// <summary>
        /// The ware given to StartTransaction; UpdateMaxQuantity writes its Quantity and
        /// OnValueChanged reads its Price.
        /// </summary>
        private ShopWare _ware;

        public void StartTransaction(ShopWare ware, CollectibleGroup.CollectibleGroupType collectibleGroupType, 
            string infoText, string transactionText, string currencyTextureName, 
            bool iterationEnabled, bool faderIsSolid, AtlasList atlasList)
        {
            _iterateLeftButton.gameObject.SetActive(iterationEnabled);
            _iterateRightButton.gameObject.SetActive(iterationEnabled);
            // Moves the bar to its start, which ScrollValueToCurrentValue reads as a quantity of
            // 1.
            _quantityScrollBar.value = 0f;
            _ware = ware;
            var atlas = atlasList.GetAtlasByTextureName(_ware.TextureName);
            // If no atlas holds the texture, the sprite keeps the atlas it already had.
            if (atlas != null)
            {
                _wareTexture.atlas = atlas;
            }
            _wareTexture.SetSprite(_ware.TextureName);
            _currencyTexture.SetSprite(currencyTextureName);

            // One scroll bar step per unit of the ware's Quantity, which is the largest amount
            // that can be chosen.
            _quantityScrollBar.numberOfSteps = _ware.Quantity;
            _infoLabel.text = Localization.Get(infoText);
            _transactionLabel.text = Localization.Get(transactionText);
            _maxQuantityLabel.text = _quantityScrollBar.numberOfSteps.ToString();
            // Shows the price of a single unit, which matches the bar's starting quantity of 1.
            _totalPriceLabel.text = _ware.Price.ToString();

            // Exactly one fader is active, either the solid one or the circle one, and both close
            // the dialog.
            _faderButton.gameObject.SetActive(faderIsSolid);
            _faderCircleButton.gameObject.SetActive(!faderIsSolid);

            if (!_ware.IsCollectable)
            {
                _collectableView.gameObject.SetActive(false);
            }
            else
            {
                _collectableView.gameObject.SetActive(true);
                _collectableView.Initialize(_ware.Stars, 1, collectibleGroupType);
            }

            // The quantity slider is hidden when only one unit can be chosen.
            _scrollingContainer.gameObject.SetActive(_ware.Quantity > 1);
        }

        public void UpdateMaxQuantity(int quantity)
        {
            // Called when the maximum changes, for example after a bank purchase; OnValueChanged
            // then refreshes the quantity and price labels right away.
            _ware.Quantity = quantity;
            _quantityScrollBar.numberOfSteps = _ware.Quantity;
            _maxQuantityLabel.text = _quantityScrollBar.numberOfSteps.ToString();
            _scrollingContainer.gameObject.SetActive(_ware.Quantity > 1);
            OnValueChanged();
        }

        private void Start()
        {
            // Confirm reads the quantity at click time rather than a stored value.
            _confirmButton.onClick.Add(new EventDelegate(() => ConfirmButtonClicked(ScrollValueToCurrentValue)));
            _closeButton.onClick.Add(new EventDelegate(() => CloseButtonClicked()));
            _faderButton.onClick.Add(new EventDelegate(() => CloseButtonClicked()));
			_faderCircleButton.onClick.Add(new EventDelegate(() => CloseButtonClicked()));
            _iterateLeftButton.onClick.Add(new EventDelegate(() => IterateLeftButtonClicked()));
            _iterateRightButton.onClick.Add(new EventDelegate(() => IterateRightButtonClicked()));

            _quantityScrollBar.onChange.Add(new EventDelegate(OnValueChanged));
        }

        private void OnDestroy()
        {
            _confirmButton.onClick.Clear();
            _closeButton.onClick.Clear();
            _faderButton.onClick.Clear();
			_faderCircleButton.onClick.Clear();
            _quantityScrollBar.onChange.Clear();
        }

        /// <summary>
        /// For example, at quantity 3 and price 20 the labels show 3 and 60.
        /// </summary>
        private void OnValueChanged()
        {
            _currentQuantityLabel.text = ScrollValueToCurrentValue.ToString();
            _totalPriceLabel.text = (ScrollValueToCurrentValue * _ware.Price).ToString();
        }

        private int ScrollValueToCurrentValue
        {
            get
            {
                // Maps the bar's 0..1 value to 1..numberOfSteps. With 5 steps each step is 0.25,
                // so a value of 0.5 gives RoundToInt(2) + 1 = 3. With 1 step the float division
                // gives an infinite step, so the result is 1.
                var eachStep = 1f / (_quantityScrollBar.numberOfSteps - 1);
                return Mathf.RoundToInt(_quantityScrollBar.value / eachStep) + 1;
            }
        }

    }
}
