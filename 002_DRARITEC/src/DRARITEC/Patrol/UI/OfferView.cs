/*
 * Fills an offer popup and raises events when the buy, close and fader buttons are clicked.
 * InitOffer must be called for each offer. It resets the view, clears the bonus grid, then sets
 * the icon, the localized text, the prices and the discount label. It then shows the bonuses in
 * one of two ways: a list of two or more fills the grid, and a list of exactly one uses the single
 * discount-item slot. The store id saved by InitOffer is what the buy event later reports. Start
 * wires the buttons and does not need to wait for InitOffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.UI;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Items;
using DRARITEC.Patrol.Trade;
using NGUI.AtlasGenerator;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using UnityUtils;
using Debug = UnityUtils.Debug;

namespace DRARITEC.Patrol.UI
{
    public class OfferView : MonoBehaviour
    {
        [SerializeField]
        private UISprite _offerIcon;

        [SerializeField]
        private UILabel _description;

        [SerializeField]
        private UIButton _buy;

        [SerializeField]
        private GameObject _disabledBuyButton;

        [SerializeField]
        private GameObject _costGo;

        [SerializeField]
        private UILabel _cost;

        [SerializeField]
        private UILabel _costWithDiscount;

        [SerializeField]
        private UILabel _discount;

        [SerializeField]
        private GameObject _discountGo;

        [SerializeField]
        private UIButton _closeButton;

        [SerializeField]
        private UIButton _faderButton;

        [SerializeField]
        private BonusItem _discountItemPref;

        [SerializeField]
        private UIGrid _bonusgrid;

        [SerializeField]
        private GameObject _bonusItemPref;

        public int MaxColumnSize = 3;
        /// <summary>
        /// Read at click time by the buy handler in Start, so it always reports the id from the
        /// most recent InitOffer; before any InitOffer it is empty.
        /// </summary>
        private string _storeId = string.Empty;

        /// <summary>
        /// Each private event starts with a no-op handler, so it can be invoked without a null
        /// check even after every outside handler has been removed.
        /// </summary>
        private event Action OnCloseButtonClickInternal = () => { };
        private event Action<string> OnBuyCurrentOfferInternal = x => { };
        private event Action OnBuyWithoutStoreInternal = () => { };

        /// <summary>
        /// The public events only forward add and remove to the private ones, so outside code can
        /// subscribe but cannot raise them.
        /// </summary>
        public event Action OnCloseButtonClick
        {
            add
            {
                OnCloseButtonClickInternal += value;
            }
            remove
            {
                OnCloseButtonClickInternal -= value;
            }
        }

        public event Action<string> OnBuyCurrentOffer
        {
            add
            {
                OnBuyCurrentOfferInternal += value;
            }
            remove
            {
                OnBuyCurrentOfferInternal -= value;
            }
        }

        public event Action OnBuyWithoutStore
        {
            add
            {
                OnBuyWithoutStoreInternal += value;
            }
            remove
            {
                OnBuyWithoutStoreInternal -= value;
            }
        }

        /// <summary>
        /// The buy lambda reads _storeId when clicked, not when wired, so wiring before InitOffer
        /// is fine; the fader and the close button raise the same close event.
        /// </summary>
        public void Start()
        {
            _buy.onClick.Add(new EventDelegate(() => OnBuyCurrentOfferInternal(_storeId)));
            _faderButton.onClick.Add(new EventDelegate(() => OnCloseButtonClickInternal()));
            _closeButton.onClick.Add(new EventDelegate(() => OnCloseButtonClickInternal()));
        }

        /// <summary>
        /// Reset and grid clearing come first so nothing from a previously shown offer remains. A
        /// null or empty bonusList shows no bonuses at all. One entry goes to the discount slot,
        /// and two or more go to the grid.
        /// </summary>
        public void InitOffer(string storeId, string offerIcon, string offerText, string discountCost, string fullCost, float discountRate, List<ReceivedItem> bonusList, AtlasList AtlasList, ItemDB ItemDB)
        {
            // Hides the single-bonus slot again, so a one-bonus offer followed by a multi-bonus
            // offer does not leave it visible.
            SetStartValues();
            RebuildGrid(_bonusgrid);
            SetOfferIcon(offerIcon, AtlasList);
            _storeId = storeId;
            _description.text = Localization.Get(offerText);
            _costWithDiscount.text = discountCost;
            _cost.text = fullCost;
            SetDiscount(discountRate, discountCost);
            if (bonusList != null && bonusList.Any() && bonusList.Count() != 1)
            {
                InitBonusList(bonusList, ItemDB, AtlasList);
            }
            if (bonusList != null && bonusList.Any() && bonusList.Count() == 1)
            {
                InitDiscountBonusItem(bonusList);
            }
        }

        /// <summary>
        /// Passing true activates the disabled-buy object; false hides it.
        /// </summary>
        public void SetDisableBuy(bool isEnable)
        {
            _disabledBuyButton.SetActive(isEnable);
        }

        /// <summary>
        /// Unity's Destroy is deferred until the end of the frame, so childCount stays constant
        /// during this loop and indexing by i reaches every child.
        /// </summary>
        private void RebuildGrid(UIGrid grid)
        {
            for (var i = 0; i < grid.transform.childCount;i++)
            {
                Destroy(grid.transform.GetChild(i).gameObject);
            }
        }

        private void SetStartValues()
        {
            _discountItemPref.gameObject.SetActive(false);
            _discountGo.SetActive(true);
            _costGo.SetActive(true);
        }

        /// <summary>
        /// If no atlas contains the texture, the sprite keeps its current atlas, but the sprite
        /// name is still set.
        /// </summary>
        private void SetOfferIcon(string offerIcon, AtlasList atlasList)
        {
            var atlas = atlasList.GetAtlasByTextureName(offerIcon);
            if (atlas != null)
            {
                _offerIcon.atlas = atlas;
            }
            _offerIcon.spriteName = offerIcon;
        }

        /// <summary>
        /// An empty or null discounted cost hides the whole discount block and leaves the discount
        /// label untouched. Otherwise the rate is shown as a percent, for example 25 becomes "25%",
        /// and a rate of zero or below shows an empty label.
        /// </summary>
        private void SetDiscount(float discountRate, string discountCost)
        {
            if (string.IsNullOrEmpty(discountCost))
            {
                _discountGo.SetActive(false);
                return;
            }
            if (discountRate > 0f)
            {
                _discount.text = discountRate + "%";
            }
            else
            {
                _discount.text = string.Empty;
            }
        }

        /// <summary>
        /// Lays items out row by row from the grid origin, placing each one by hand using the
        /// grid's cell size. Rows go downward, which is why y is negated.
        /// </summary>
        private void InitBonusList(List<ReceivedItem> bonusList, ItemDB itemDB, AtlasList atlasList)
        {
            var x = 0;
            var y = 0;
            foreach (var collectable in bonusList)
            {
                var go = NGUITools.AddChild(_bonusgrid.gameObject, _bonusItemPref);
                go.SetActive(true);
                // Example with cellWidth 100 and cellHeight 80: the item at x=2, y=1 is placed at
                // (200, -80).
                go.transform.localPosition = new Vector2(_bonusgrid.cellWidth * x, _bonusgrid.cellHeight * y * -1);
                var bonusItem = go.GetComponent<BonusItem>();
                bonusItem.Count.text = collectable.Count.ToString();
                var item = itemDB.GetById(collectable.CollectItemId);
                var bonusItemTexture = string.Empty;
                // If the item has no BonusComponent, the texture stays empty and both warnings
                // below are logged. The icon then keeps the prefab's sprite.
                var bonusItemComponent = item.GetComponent<BonusComponent>();
                if (bonusItemComponent != null)
                {
                    bonusItemTexture = bonusItemComponent.TextureName;
                }
                else
                {
                    UnityEngine.Debug.LogWarning("We haven't bonus component on this item");
                }
                if (!string.IsNullOrEmpty(bonusItemTexture))
                {
                    var atlas = atlasList.GetAtlasByTextureName(bonusItemTexture);
                    if (atlas != null) bonusItem.Icon.atlas = atlas;
                    bonusItem.Icon.spriteName = bonusItemTexture;
                }
                else
                {
                    UnityEngine.Debug.LogWarning("Can't find texture on itemId "+collectable.CollectItemId);
                }
                x++;
                // The column wraps only after x exceeds MaxColumnSize. With MaxColumnSize 3,
                // columns x = 0, 1, 2 and 3 are filled before y moves to the next row.
                if (x > MaxColumnSize)
                {
                    x = 0;
                    y++;
                }
            }
        }

        private void InitDiscountBonusItem(List<ReceivedItem> bonusList)
        {
            _discountItemPref.gameObject.SetActive(true);
            // Only the count is written here; the slot's icon is whatever the prefab already
            // holds.
            var collectable = bonusList.FirstOrDefault();
            if (collectable != null)
            {
                _discountItemPref.Count.text = collectable.Count.ToString();
            }
        }
    }
}
