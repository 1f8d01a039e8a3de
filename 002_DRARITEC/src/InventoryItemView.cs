/*
 * Fills one inventory cell from an InventoryItem. It names the GameObject after the item ID, picks
 * the atlas holding its texture and shows the quantity; the collectable subview is shown and given
 * stars, quantity and group type only for collectable items.
 */
using DRARITEC.Patrol.Helpers;
using DRARITEC.Patrol.UI;
using NGUI.AtlasGenerator;
using UnityEngine;

/// <summary>
/// Представление предмета инвентаря
/// </summary>
public class InventoryItemView : MonoBehaviour
{
    [SerializeField]
    private UISprite _texture;
    [SerializeField]
    private UILabel _quantityLabel;
    [SerializeField]
    private CollectableView _collectableView;

    private InventoryItem _inventoryItem;

    public void Initialize(InventoryItem inventoryItem, AtlasList atlasList)
    {
        _inventoryItem = inventoryItem;
        name = _inventoryItem.ID;
        UIAtlas atlas = atlasList.GetAtlasByTextureName(_inventoryItem.TextureName);
        // If no atlas contains the texture, the sprite keeps its current atlas while still
        // switching to the new sprite name.
        if (atlas != null)
        {
            _texture.atlas = atlas;
        }
        _texture.SetSprite(_inventoryItem.TextureName);
        _quantityLabel.text = _inventoryItem.Quantity.ToString();

        if (_inventoryItem.IsCollectable == false)
        {
            _collectableView.gameObject.SetActive(false);
        }
        else
        {
            _collectableView.gameObject.SetActive(true);
            _collectableView.Initialize(_inventoryItem.Stars, _inventoryItem.Quantity, _inventoryItem.CollectibleGroupType);
        }
    }
}
