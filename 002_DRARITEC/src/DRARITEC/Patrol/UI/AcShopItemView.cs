/*
 * Shows one shop item as a clickable icon; a click raises DeliveryShopItemSelected with the item's
 * definition and shows its selection marker, and HideSelectionMarker lets the owner clear it.
 */
namespace DRARITEC.Patrol.UI
{
    using UnityEngine;
    using global::System;

    public class AcShopItemView : MonoBehaviour
    {
        [SerializeField]
        private UIButton _selectItemButton;

        [SerializeField]
        private UISprite _itemTexture;

        [SerializeField]
        private GameObject _selectionMarker;

        private AcShopItemDefinition _deliveryShopItemData;

        public event Action<AcShopItemDefinition> DeliveryShopItemSelected = (x) => { };

        public void Initialize(NGUI.AtlasGenerator.AtlasList atlasList, AcShopItemDefinition deliveryShopItemData)
        {
            _deliveryShopItemData = deliveryShopItemData;

            // The GameObject takes the item ID as its name.
            name = _deliveryShopItemData.ItemID;

            var uiAtlas = atlasList.GetAtlasByTextureName(_deliveryShopItemData.TextureName);

            // With no matching atlas, the sprite keeps its current atlas but still receives the
            // texture name.
            if (uiAtlas != null)
            {
                _itemTexture.atlas = uiAtlas;
            }

            _itemTexture.SetSprite(_deliveryShopItemData.TextureName);

            // The item starts unselected until its button is clicked.
            _selectionMarker.SetActive(false);
        }

        public void HideSelectionMarker()
        {
            _selectionMarker.SetActive(false);
        }

        private void Start()
        {
            _selectItemButton.onClick.Add(
                new EventDelegate(
                    () =>
                    {
                        DeliveryShopItemSelected(_deliveryShopItemData);

                        // Set after the event so a handler that hides every marker cannot hide
                        // this newly selected one.
                        _selectionMarker.SetActive(true);
                    }));
        }

        private void OnDestroy()
        {
            _selectItemButton.onClick.Clear();
        }
    }
}
