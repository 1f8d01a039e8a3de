/*
 * Displays the 2D shop: currency totals, a discount tier panel and a scrolling grid of wares with
 * a border behind each row. It raises events for close (from both the close and fader buttons),
 * bank, mode switch and a ware purchase. Each event starts as an empty delegate, so raising it
 * needs no null check. Initialize must supply the ware and border prefabs before BuildGrid runs.
 * Each ware's WareTransactionStarted is forwarded as TransactionStarted.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Patrol.Helpers;
using DRARITEC.Patrol.Trade;
using NGUI.AtlasGenerator;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public class Shop2DView : MonoBehaviour
    {
        /// <summary>
        /// Wares per grid row.
        /// </summary>
        private const int ShowcaseColumns = 4;

        [SerializeField]
        private UIButton _closeButton;

        [SerializeField]
        private UIButton _faderButton;

        [SerializeField]
        private UILabel _currencySoftQuantityLabel;

        [SerializeField]
        private UILabel _currencyHardQuantityLabel;

        [SerializeField]
        private UIButton _bankButton;

        [SerializeField]
        private UIButton _switchShopModeButton;

        [SerializeField]
        private UIWidget _discountInfoPanel;

        [SerializeField]
        private UIWidget _discountProgressPanel;

        [SerializeField]
        private UILabel _currentDiscountPercent;

        [SerializeField]
        private UILabel _nextDiscountPercent;

        [SerializeField]
        private UILabel _currentCurrencySoftSpent;

        [SerializeField]
        private UILabel _nextCurrencySoftSpent_1;

        [SerializeField]
        private UILabel _nextCurrencySoftSpent_2;

        [SerializeField]
        private UIProgressBar _progressBar;

        [SerializeField]
        private UIGrid _showcase;

        [SerializeField]
        private UILabel _shopModeLabel;

        [SerializeField]
        private UIScrollView _scrollView;

        private GameObject _shop2DWarePrefab;

        private GameObject _shop2DBorderPrefab;

        /// <summary>
        /// Remembered so SetDiscountPanelVisible can keep the progress panel hidden at the top
        /// tier.
        /// </summary>
        private bool _isMaxDiscountLevel;

        public event Action CloseButtonClicked = () => { };

        public event Action BankButtonClicked = () => { };

        public event Action SwitchShopModeButtonClicked = () => { };

        public event Action<ShopWare> TransactionStarted = x => { };

        public void Initialize(GameObject shop2DWarePrefab, GameObject shop2DBorderPrefab)
        {
            _shop2DWarePrefab = shop2DWarePrefab;
            _shop2DBorderPrefab = shop2DBorderPrefab;
        }

        public void UpdateCurrencyValues(int currencySoft, int currencyHard)
        {
            _currencySoftQuantityLabel.text = currencySoft.ToString();
            _currencyHardQuantityLabel.text = currencyHard.ToString();
        }

        public void UpdateDiscountValues(
            int currentDiscount,
            int nextDiscount,
            bool isMaxLevel,
            int currencySoftSpent,
            int lastCurrencySoftRequirement,
            int nextCurrencySoftRequirement)
        {
            _currentDiscountPercent.text = currentDiscount.ToString();
            _isMaxDiscountLevel = isMaxLevel;

            if (!isMaxLevel)
            {
                _discountProgressPanel.gameObject.SetActive(true);

                _currentCurrencySoftSpent.text = currencySoftSpent.ToString();
                _nextCurrencySoftSpent_1.text = nextCurrencySoftRequirement.ToString();
                _nextCurrencySoftSpent_2.text = nextCurrencySoftRequirement.ToString();
                _nextDiscountPercent.text = nextDiscount.ToString();

                // Fraction of the way from the last tier threshold to the next. The cast avoids
                // integer division. For example, last 1000, next 3000 and spent 2000 gives
                // 1000/2000 = 0.5.
                _progressBar.value = (float)(currencySoftSpent - lastCurrencySoftRequirement) /
                                     (nextCurrencySoftRequirement - lastCurrencySoftRequirement);
            }
            else
            {
                _discountProgressPanel.gameObject.SetActive(false);
            }
        }

        public void SetShopModeLabel(string label)
        {
            _shopModeLabel.text = label;
        }

        public void SetDiscountPanelVisible(bool isVisible)
        {
            _discountInfoPanel.gameObject.SetActive(isVisible);
            // The progress panel shows only when the info panel is visible and the top tier has
            // not been reached.
            _discountProgressPanel.gameObject.SetActive(isVisible && !_isMaxDiscountLevel);
        }

        public void BuildGrid(List<ShopWare> wares, AtlasList atlasList)
        {
            // Rows are placed by hand. Each row adds a border at x 0, y −cellHeight×row, then up
            // to four wares at x cellWidth×column. Six wares give one row of 4 and one row of 2;
            // an empty list adds nothing.
            ClearGrid();

            int waresIndex = 0;
            int index = 0;

            while (waresIndex < wares.Count)
            {
                GameObject border = NGUITools.AddChild(_showcase.gameObject, _shop2DBorderPrefab);
                UIDragScrollView borderDraggableView = border.GetComponent<UIDragScrollView>();
                // Pointing the border and each ware at the scroll view lets dragging them scroll
                // the grid.
                borderDraggableView.scrollView = _scrollView;
                border.transform.localPosition = new Vector2(0, _showcase.cellHeight * index * -1);

                for (int itemsCount = 0; itemsCount < ShowcaseColumns && waresIndex < wares.Count; itemsCount++, waresIndex++)
                {
                    GameObject ware = NGUITools.AddChild(_showcase.gameObject, _shop2DWarePrefab);
                    ware.transform.localPosition = new Vector2(_showcase.cellWidth * itemsCount, _showcase.cellHeight * index * -1);
                    Shop2DWareView wareView = ware.GetComponent<Shop2DWareView>();
                    UIDragScrollView draggableView = ware.GetComponent<UIDragScrollView>();
                    draggableView.scrollView = _scrollView;

                    wareView.Initialize(wares[waresIndex], atlasList);
                    // Subscribed per ware; ClearGrid removes these subscriptions before the next
                    // build.
                    wareView.WareTransactionStarted += OnWareTransactionStarted;
                }

                index++;
            }
        }

        private void Start()
        {
            _closeButton.onClick.Add(new EventDelegate(() => CloseButtonClicked()));
            _faderButton.onClick.Add(new EventDelegate(() => CloseButtonClicked()));
            _bankButton.onClick.Add(new EventDelegate(() => BankButtonClicked()));
            _switchShopModeButton.onClick.Add(new EventDelegate(() => SwitchShopModeButtonClicked()));
        }

        private void OnDestroy()
        {
            // Removes the listeners added in Start.
            _closeButton.onClick.Clear();
            _faderButton.onClick.Clear();
            _bankButton.onClick.Clear();
            _switchShopModeButton.onClick.Clear();
        }

        private void ClearGrid()
        {
            Shop2DWareView[] shopWares = _showcase.GetComponentsInChildren<Shop2DWareView>();

            foreach (Shop2DWareView wareView in shopWares)
            {
                // Unsubscribe before deleting, so old ware views no longer forward purchases to
                // this view.
                wareView.WareTransactionStarted -= OnWareTransactionStarted;
            }

            _showcase.transform.DeleteChildrenSoftly();
        }

        private void OnWareTransactionStarted(ShopWare ware)
        {
            TransactionStarted(ware);
        }
    }
}
