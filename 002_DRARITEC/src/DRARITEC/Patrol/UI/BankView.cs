/*
 * Drives a shop screen with hard- and soft-currency tabs, balance labels, a subscription offer and
 * two grids of product cards. A controller fills it in stages: InitGemBankInfo and
 * InitCoinBankInfo spawn cards from prefabs, InitBankPrices then attaches store prices by StoreId,
 * and InitSubscribeInfo and InitSubscribePrice fill the subscription card. Each card has a
 * disabled-buy overlay that covers its buy button while no price is known or a purchase is
 * pending, and UnLockBuyButton removes it again by StoreId. User actions leave through three
 * events that start with empty handlers, so raising them needs no null check.
 */
using DRARITEC.Patrol.Purchases;
using DRARITEC.Patrol.Warning;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public class BankView : MonoBehaviour
    {
        [SerializeField]
        private UIToggle _hard;

        [SerializeField]
        private UIToggle _soft;

        [SerializeField]
        private UILabel _currencySoftQuantityLabel;

        [SerializeField]
        private UILabel _currencyHardQuantityLabel;

        [SerializeField]
        private SubscribitionBankItem _subscribeItem;

        [SerializeField]
        private UIGrid _gemGrid;

        [SerializeField]
        private UIGrid _coinGrid;

        [SerializeField]
        private UIButton _closeButton;

        [SerializeField]
        private GameObject _hardItemPref;

        [SerializeField]
        private GameObject _softItemPref;

        /// <summary>
        /// Cards spawned by the last InitGemBankInfo call; null until then, which InitBankPrices
        /// checks for.
        /// </summary>
        private ProductBankItem[] _gemBankItems;

        /// <summary>
        /// Cards spawned by the last InitCoinBankInfo call; null until then.
        /// </summary>
        private ProductBankItem[] _coinBankItems;

        /// <summary>
        /// Highest column index a grid row may use before BuildGrid wraps to column 1 of the next
        /// row.
        /// </summary>
        private int _columnMaxSize = 4;

        /// <summary>
        /// Raised by the close button, which Start wires up.
        /// </summary>
        public event Action OnCloseButtonClick = () => { };

        /// <summary>
        /// Raised with the chosen product when a card's buy button is tapped while its price label
        /// has text; see InitBankInfo.
        /// </summary>
        public event Action<ProductSetting> OnBuyProduct = x => { };

        /// <summary>
        /// Raised when the subscription buy button is tapped while its price is a non-empty string.
        /// </summary>
        public event Action OnBuySubscribition = () => { };

        public void Start()
        {
            _closeButton.onClick.Add(new EventDelegate(() => this.OnCloseButtonClick()));
        }

        /// <summary>
        /// CurrencyType.Hard selects the hard tab and every other value selects the soft tab; both
        /// toggles are set each time.
        /// </summary>
        public void SetStartTabs(CurrencyType currencytype)
        {
            if (currencytype == CurrencyType.Hard)
            {
                this._hard.Set(true);
                this._soft.Set(false);
            }
            else
            {
                this._hard.Set(false);
                this._soft.Set(true);
            }
        }

        /// <summary>
        /// Takes balances as already formatted strings; no number formatting happens here.
        /// </summary>
        public void InitCurrency(string soft, string hard)
        {
            this._currencySoftQuantityLabel.text = soft;
            this._currencyHardQuantityLabel.text = hard;
        }

        /// <summary>
        /// Destroys the old gem cards and lays out new ones starting at column 2. Each pair holds a
        /// product and whether its first-buy label shows. Prices are not set here, so
        /// InitBankPrices has to follow.
        /// </summary>
        public void InitGemBankInfo(List<KeyValuePair<ProductSetting, bool>> products)
        {
            this.RebuildGrid(this._gemGrid);
            this._gemBankItems = this.BuildGrid(products, this._gemGrid, this._hardItemPref, CurrencyType.Hard, 2);
        }

        /// <summary>
        /// Same as InitGemBankInfo for the coin grid, but layout starts at column 1 and uses the
        /// soft prefab.
        /// </summary>
        public void InitCoinBankInfo(List<KeyValuePair<ProductSetting, bool>> products)
        {
            this.RebuildGrid(this._coinGrid);
            this._coinBankItems = this.BuildGrid(products, this._coinGrid, this._softItemPref, CurrencyType.Soft, 1);
        }

        /// <summary>
        /// Fills the subscription card from its settings; the price label and both buy buttons are
        /// handled separately by InitSubscribePrice.
        /// </summary>
        public void InitSubscribeInfo(SubscribitionSetting subscribitionData)
        {
            this._subscribeItem.StoreId = subscribitionData.StoreId;
            this._subscribeItem.EfficientPosition.SetActive(subscribitionData.EfficientPosition);
            this._subscribeItem.PopularPosition.SetActive(subscribitionData.PopularPosition);
            this._subscribeItem.ProductIcon.spriteName = subscribitionData.ItemIcon;
            this._subscribeItem.Description.text = Localization.Get(subscribitionData.Description);
            // The total is the daily amount times the day count, e.g. 10 per day for 30 days shows
            // 300.
            this._subscribeItem.GemCount.text = (subscribitionData.CurrencyCount * subscribitionData.Days).ToString();
            // The per-day label is written only for a positive day count; otherwise it keeps its
            // previous text and a warning is logged.
            if (subscribitionData.Days > 0)
            {
                this._subscribeItem.GemPerDay.text = subscribitionData.CurrencyCount + Localization.Get("SCRIPTABLE_TEXTDB_TEXT_BANKVIEWPERDAY");
            }
            else
            {
                Debug.LogWarning((object)"SUBSCRIBITION COUNT <= 0");
            }
            // Produces text like "(30" followed by the localized suffix, for any day count
            // including zero.
            this._subscribeItem.Days.text = "(" + (object)subscribitionData.Days + Localization.Get("SCRIPTABLE_TEXTDB_TEXT_BANKVIEWOFDAYS");
        }

        /// <summary>
        /// Sets the price and wires both subscription buttons. The disabled overlay covers the buy
        /// button when a subscription is already active, the price is null or empty, or daily
        /// quests are off.
        /// </summary>
        public void InitSubscribePrice(string subscribitionPrice, bool isActiveSubscribition, AllertHelper alert, bool dailyQuestsActivated)
        {
            this._subscribeItem.Price.text = subscribitionPrice;
            this._subscribeItem.DisabledBuySubscribe.gameObject.SetActive(isActiveSubscribition || string.IsNullOrEmpty(subscribitionPrice) || !dailyQuestsActivated);
            this._subscribeItem.BuySubscribe.onClick.Add(new EventDelegate(() =>
            {
                // Only a price that is not the empty string lets the tap through to
                // OnBuySubscribition.
                if (subscribitionPrice != string.Empty)
                {
                    this.OnBuySubscribition();
                }
            }));
            this._subscribeItem.DisabledBuySubscribe.onClick.Add(new EventDelegate(() =>
            {
                Debug.Log((object)"DisabledBuySubscribe.onClick");
                // Connectivity is checked at tap time, not when the card was set up.
                if (UnityEngine.Application.internetReachability == NetworkReachability.NotReachable)
                {
                    alert.ShowNoInternet();
                }
                else
                {
                    // With daily quests off the message says the subscription is unavailable; in
                    // every other case the already-bought text is shown.
                    alert.ShowSimpleAllert(!dailyQuestsActivated ? Localization.Get("SCRIPTABLE_TEXTDB_TEXT_SUBSCRIPTIONNOTAVAILABLE") : Localization.Get("SCRIPTABLE_TEXTDB_TEXT_SUBSCRIPTIONALREADYBOUGHT"));
                }
            }));
        }

        /// <summary>
        /// Applies prices to every card built so far, gem grid first, then coin grid; a grid that
        /// was never built is skipped.
        /// </summary>
        public void InitBankPrices(IList<PriceInfo> prices, AllertHelper alert)
        {
            if (this._gemBankItems != null)
            {
                foreach (ProductBankItem bankItem in this._gemBankItems)
                {
                    this.SetupBankItem(prices, bankItem, alert);
                }
            }
            if (this._coinBankItems == null)
            {
                return;
            }
            foreach (ProductBankItem bankItem in this._coinBankItems)
            {
                this.SetupBankItem(prices, bankItem, alert);
            }
        }

        /// <summary>
        /// Matches a card to a price by StoreId. A null list or no match leaves the price label as
        /// it was and raises the disabled overlay, whose tap reports either no internet or that the
        /// product is temporarily unavailable.
        /// </summary>
        private void SetupBankItem(IList<PriceInfo> prices, ProductBankItem bankItem, AllertHelper alert)
        {
            PriceInfo priceInfo = prices == null ? (PriceInfo)null : prices.FirstOrDefault<PriceInfo>((Func<PriceInfo, bool>)(x =>
            {
                if (x.StoreId == bankItem.StoreId)
                {
                    return true;
                }
                return false;
            }));
            if (priceInfo != null)
            {
                // A found price fills the label and drops the overlay, which exposes the real buy
                // button.
                bankItem.Price.text = priceInfo.LocalizedPrice;
                bankItem.DisabledBuyProduct.gameObject.SetActive(false);
            }
            else
            {
                bankItem.DisabledBuyProduct.gameObject.SetActive(true);
                bankItem.DisabledBuyProduct.onClick.Add(new EventDelegate(() =>
                {
                    if (UnityEngine.Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        alert.ShowNoInternet();
                    }
                    else
                    {
                        alert.ShowSimpleAllert(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_BANKVIEWTEMPUNAVAILABLE"));
                    }
                }));
            }
        }

        /// <summary>
        /// Drops the disabled overlay for one StoreId, undoing the one InitBankInfo raises on a buy
        /// tap. A match on the subscription card ends the search; otherwise both grids are searched
        /// and a match in either or both is unlocked.
        /// </summary>
        public void UnLockBuyButton(string storeId)
        {
            if (this._subscribeItem.StoreId == storeId)
            {
                this._subscribeItem.DisabledBuySubscribe.gameObject.SetActive(false);
            }
            else
            {
                ProductBankItem productBankItem = ((IEnumerable<ProductBankItem>)this._gemBankItems).FirstOrDefault<ProductBankItem>((Func<ProductBankItem, bool>)(x =>
                {
                    if (x.StoreId == storeId)
                    {
                        return true;
                    }
                    return false;
                }));
                if ((UnityEngine.Object)productBankItem != (UnityEngine.Object)null)
                {
                    productBankItem.DisabledBuyProduct.gameObject.SetActive(false);
                }
                ProductBankItem coinBankItem = ((IEnumerable<ProductBankItem>)this._coinBankItems).FirstOrDefault<ProductBankItem>((Func<ProductBankItem, bool>)(x =>
                {
                    if (x.StoreId == storeId)
                    {
                        return true;
                    }
                    return false;
                }));
                if (!((UnityEngine.Object)coinBankItem != (UnityEngine.Object)null))
                {
                    return;
                }
                coinBankItem.DisabledBuyProduct.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Hides the first-buy bonus label on the gem and coin cards carrying this StoreId; an id
        /// found in neither changes nothing.
        /// </summary>
        public void LockFirstLabel(string storeId)
        {
            ProductBankItem productBankItem = ((IEnumerable<ProductBankItem>)this._gemBankItems).FirstOrDefault<ProductBankItem>((Func<ProductBankItem, bool>)(x =>
            {
                if (x.StoreId == storeId)
                {
                    return true;
                }
                return false;
            }));
            if ((UnityEngine.Object)productBankItem != (UnityEngine.Object)null)
            {
                productBankItem.FirstBuyLabel.SetActive(false);
            }
            ProductBankItem coinBankItem = ((IEnumerable<ProductBankItem>)this._coinBankItems).FirstOrDefault<ProductBankItem>((Func<ProductBankItem, bool>)(x =>
            {
                if (x.StoreId == storeId)
                {
                    return true;
                }
                return false;
            }));
            if (!((UnityEngine.Object)coinBankItem != (UnityEngine.Object)null))
            {
                return;
            }
            coinBankItem.FirstBuyLabel.SetActive(false);
        }

        /// <summary>
        /// Spawns one active card per product under the grid, in list order, and places it at x =
        /// cellWidth * column, y = -cellHeight * row. Columns run from startColumn up to
        /// _columnMaxSize, then wrap to 1 on the next row: with startColumn 2 and cellWidth 100,
        /// five products land at x 200, 300, 400 in row 0, then x 100, 200 in row 1.
        /// </summary>
        private ProductBankItem[] BuildGrid(List<KeyValuePair<ProductSetting, bool>> products, UIGrid grid, GameObject prefab, CurrencyType type, int startColumn)
        {
            List<ProductBankItem> productBankItemList = new List<ProductBankItem>();
            int num1 = startColumn;
            int num2 = 0;
            foreach (KeyValuePair<ProductSetting, bool> product in products)
            {
                GameObject go = NGUITools.AddChild(grid.gameObject, prefab);
                go.SetActive(true);
                go.transform.localPosition = new Vector2((float)((double)grid.cellWidth * (double)num1), (float)((double)grid.cellHeight * (double)num2 * -1.0));
                ProductBankItem component = go.GetComponent<ProductBankItem>();
                this.InitBankInfo(component, product.Value, product.Key);
                productBankItemList.Add(component);
                ++num1;
                // The wrap goes to column 1, not 0, so every later row starts one cell in from x =
                // 0.
                if (num1 > this._columnMaxSize)
                {
                    num1 = 1;
                    ++num2;
                }
            }
            return productBankItemList.ToArray();
        }

        /// <summary>
        /// Object.Destroy is deferred to the end of the frame, so childCount stays fixed during the
        /// loop and indexing by position reaches each existing child.
        /// </summary>
        private void RebuildGrid(UIGrid grid)
        {
            for (int index = 0; index < grid.transform.childCount; ++index)
            {
                UnityEngine.Object.Destroy((UnityEngine.Object)grid.transform.GetChild(index).gameObject);
            }
        }

        /// <summary>
        /// Copies one product's settings into a card and wires its buy button to raise
        /// OnBuyProduct.
        /// </summary>
        private void InitBankInfo(ProductBankItem bankItem, bool isFisrtBuy, ProductSetting product)
        {
            bankItem.StoreId = product.StoreId;
            bankItem.EfficientPosition.SetActive(product.EfficientPosition);
            bankItem.PopularPosition.SetActive(product.PopularPosition);
            bankItem.ProductIcon.spriteName = product.ItemIcon;
            bankItem.BackIcon.spriteName = product.BackIcon;
            bankItem.GemCount.text = product.CurrencyCount.ToString();
            bankItem.AdditionalGemsForFirstBuy.text = product.AdditionalCurrencyFirstBuy.ToString();
            bankItem.FirstBuyLabel.SetActive(isFisrtBuy);
            // The overlay is raised before OnBuyProduct so further taps are blocked until
            // UnLockBuyButton clears it for this StoreId.
            bankItem.BuyProduct.onClick.Add(new EventDelegate(() =>
            {
                if (bankItem.Price.text != string.Empty)
                {
                    bankItem.DisabledBuyProduct.gameObject.SetActive(true);
                    this.OnBuyProduct(product);
                }
            }));
        }
    }
}
