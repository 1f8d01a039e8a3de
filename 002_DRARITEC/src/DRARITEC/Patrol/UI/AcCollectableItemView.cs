/*
 * Shows one collectable group as a clickable icon and reports that group's definition when the
 * button is clicked.
 */
namespace DRARITEC.Patrol.UI
{
    using UnityEngine;
    using global::System;

    public class AcCollectableItemView : MonoBehaviour
    {
        [SerializeField]
        private UIButton _selectItemButton;

        [SerializeField]
        private UISprite _itemTexture;

        private AcCollectableItemDefinition _collectableItemData;

        public event Action<AcCollectableItemDefinition> CollectableItemSelected = (x) => { };

        public void Initialize(NGUI.AtlasGenerator.AtlasList atlasList, AcCollectableItemDefinition collectableItemData)
        {
            _collectableItemData = collectableItemData;

            // The GameObject takes the group ID as its name.
            name = _collectableItemData.CollectableGroupID;

            var uiAtlas = atlasList.GetAtlasByTextureName(_collectableItemData.TextureName);

            // With no matching atlas, the sprite keeps its current atlas but is still given the
            // texture name.
            if (uiAtlas != null)
            {
                _itemTexture.atlas = uiAtlas;
            }

            _itemTexture.SetSprite(_collectableItemData.TextureName);
        }

        private void Start()
        {
            // Sends the definition stored by Initialize; a click before Initialize would send
            // null.
            _selectItemButton.onClick.Add(new EventDelegate(() => CollectableItemSelected(_collectableItemData)));
        }

        private void OnDestroy()
        {
            _selectItemButton.onClick.Clear();
        }
    }
}
