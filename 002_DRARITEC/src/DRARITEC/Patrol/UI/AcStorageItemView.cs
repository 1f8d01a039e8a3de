/*
 * Shows one stored item as an icon with a quantity label taken from how many storage IDs it holds.
 * A click raises PlayerStorageItemSelected with the definition and shows the selection marker, and
 * SetSelectionMarkerState lets the owner set or clear it.
 */
namespace DRARITEC.Patrol.UI
{
    using UnityEngine;
    using global::System;

    public class AcStorageItemView : MonoBehaviour
    {
        [SerializeField]
        private UIButton _selectItemButton;

        [SerializeField]
        private UISprite _itemTexture;

        [SerializeField]
        private GameObject _selectionMarker;
        
        [SerializeField]
        private UILabel _quantityLabel;
        
        public event Action<AcStorageItemDefinition> PlayerStorageItemSelected = (x) => { };

        public AcStorageItemDefinition PlayerStorageItemData { get; private set; }

        public void Initialize(NGUI.AtlasGenerator.AtlasList atlasList, AcStorageItemDefinition playerStorageItemData)
        {
            PlayerStorageItemData = playerStorageItemData;

            // The GameObject takes the item ID as its name.
            name = PlayerStorageItemData.ItemID;

            var uiAtlas = atlasList.GetAtlasByTextureName(PlayerStorageItemData.TextureName);

            if (uiAtlas != null)
            {
                _itemTexture.atlas = uiAtlas;
            }

            _itemTexture.SetSprite(PlayerStorageItemData.TextureName);
            
            // The quantity is the number of storage IDs: three IDs display "3".
            _quantityLabel.text = PlayerStorageItemData.StorageIDs.Count.ToString();

            // The item starts unselected until its button is clicked.
            _selectionMarker.SetActive(false);
        }

        public void SetSelectionMarkerState(bool isActive)
        {
            _selectionMarker.SetActive(isActive);
        }

        private void Start()
        {
            _selectItemButton.onClick.Add(
                new EventDelegate(
                    () =>
                    {
                        PlayerStorageItemSelected(PlayerStorageItemData);

                        // Set after the event so a handler that clears other markers leaves this
                        // one visible.
                        _selectionMarker.SetActive(true);
                    }));
        }

        private void OnDestroy()
        {
            // Clear removes every delegate on the button, not only the one added in Start.
            _selectItemButton.onClick.Clear();
        }
    }
}
