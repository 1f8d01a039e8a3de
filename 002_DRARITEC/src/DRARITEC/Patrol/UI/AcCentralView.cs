/*
 * Shows the purchase panel for one shop item: Initialize stores the atlas list and project
 * settings, ShowTradingPanel fills in the price, the delivery surcharge and both currency icons,
 * and HideTradingPanel hides the buy button and delivery icon again. Initialize must run before
 * ShowTradingPanel, which reads both stored references. A click on the buy button raises
 * BuyButtonClick with whatever item ShowTradingPanel stored most recently.
 */
namespace DRARITEC.Patrol.UI
{
    using global::System.Linq;
    using Data.Definition;
    using UnityEngine;
    using global::System;

    public class AcCentralView : MonoBehaviour
    {
        [SerializeField]
        private GameObject _lockIcon;

        [SerializeField]
        private UIButton _buyButton;

        [SerializeField]
        private UILabel _priceLabel;

        [SerializeField]
        private UISprite _buyCurrencySprite;

        [SerializeField]
        private GameObject _deliveryIcon;

        [SerializeField]
        private UILabel _deliveryCostLabel;

        [SerializeField]
        private UISprite _deliveryCurrencyIcon;

        private AcShopItemDefinition _acShopItemDefinition;

        private NGUI.AtlasGenerator.AtlasList _atlasList;

        private ProjectSettingsDB _projectSettingsDB;

        /// <summary>
        /// The empty default handler lets the event be raised without a null check even when nobody
        /// has subscribed.
        /// </summary>
        public event Action<AcShopItemDefinition> BuyButtonClick = (x) => { };

        public void Initialize(NGUI.AtlasGenerator.AtlasList atlasList, ProjectSettingsDB projectSettingsDB)
        {
            _atlasList = atlasList;

            _projectSettingsDB = projectSettingsDB;
        }

        public void SetLockState(bool isVisible)
        {
            _lockIcon.SetActive(isVisible);
        }

        public void ShowTradingPanel(AcShopItemDefinition data)
        {
            // Kept so the buy button handler can send this item when it is clicked.
            _acShopItemDefinition = data;

            _buyButton.gameObject.SetActive(true);

            _deliveryIcon.gameObject.SetActive(true);

            _priceLabel.text = _acShopItemDefinition.Price.ToString();

            // Only the extra amount over the base price is shown, rounded up: price 10 with
            // DeliveryShopMod 1.25 gives 12.5 - 10 = 2.5, displayed as 3.
            _deliveryCostLabel.text = Mathf.CeilToInt((_acShopItemDefinition.Price * _projectSettingsDB.DeliveryShopMod) - _acShopItemDefinition.Price).ToString();

            var textureName = string.Empty;

            // If no texture definition matches the item's currency type, textureName stays empty
            // and that empty name is what the atlas lookup receives.
            var currencyTypeTextureDefinition = _projectSettingsDB.CurrencyTypeTextureDefinitions.FirstOrDefault(x => x.CurrencyType == _acShopItemDefinition.CurrencyType);

            if (currencyTypeTextureDefinition != null)
            {
                textureName = currencyTypeTextureDefinition.TextureName;
            }

            var uiAtlas = _atlasList.GetAtlasByTextureName(textureName);

            // Both currency sprites get the same atlas and sprite name; if no atlas is found, they
            // keep whatever they showed before.
            if (uiAtlas != null)
            {
                _buyCurrencySprite.atlas = uiAtlas;

                _deliveryCurrencyIcon.atlas = uiAtlas;

                _buyCurrencySprite.spriteName = textureName;

                _deliveryCurrencyIcon.spriteName = textureName;
            }
        }

        public void HideTradingPanel()
        {
            _buyButton.gameObject.SetActive(false);

            _deliveryIcon.SetActive(false);
        }

        private void Start()
        {
            // The lambda reads _acShopItemDefinition at click time, so a click before any
            // ShowTradingPanel call sends null.
            _buyButton.onClick.Add(new EventDelegate(() => BuyButtonClick(_acShopItemDefinition)));
        }

        private void OnDestroy()
        {
            // Clear removes every onClick delegate on the button, not just the one added in Start.
            _buyButton.onClick.Clear();
        }
    }
}
