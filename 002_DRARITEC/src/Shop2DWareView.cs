/*
 * Fills one shop tile from a ShopWare: picks the sprite atlas by texture name, shows quantity and
 * price, toggles a collectable panel and wires the button to raise WareTransactionStarted with the
 * stored ware.
 */
using System;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.TutorialHiglights;
using DRARITEC.Patrol.UI;
using NGUI.AtlasGenerator;
using UnityEngine;

public class Shop2DWareView : MonoBehaviour
{
    /// <summary>
    /// The empty default delegate lets the event be raised with no subscribers and no null check.
    /// </summary>
    public event Action<ShopWare> WareTransactionStarted = delegate {  };

    [SerializeField] private UIButton _startTransactionButton;
    [SerializeField] private UISprite _texture;
    [SerializeField] private UILabel _quantityLabel;
    [SerializeField] private UILabel _priceLabel;
    [SerializeField] private CollectableView _collectableView;
    [SerializeField] private HighlightPoint _hPoint;

    private ShopWare _ware;

    public void Initialize(ShopWare shopWare, AtlasList atlasList)
    {
        _ware = shopWare;
        name = _ware.ID;
        // Only a ware whose ID is "CameraCharge" turns on the highlight point; no branch here
        // turns it off.
        if (name == "CameraCharge")
        {
            _hPoint.gameObject.SetActive(true);
        }
        var atlas = atlasList.GetAtlasByTextureName(_ware.TextureName);
        // With no matching atlas, the sprite keeps its current atlas and SetSprite looks the name
        // up there.
        if (atlas != null)
        {
            _texture.atlas = atlas;
        }
        _texture.SetSprite(_ware.TextureName);
        _quantityLabel.text = _ware.Quantity.ToString();
        _priceLabel.text = _ware.Price.ToString();

        if (!_ware.IsCollectable)
        {
            _collectableView.gameObject.SetActive(false);
        }
        else
        {
            _collectableView.gameObject.SetActive(true);
            _collectableView.Initialize(_ware.Stars,
                _ware.Quantity, CollectibleGroup.CollectibleGroupType.Familiars);
        }
        // Each Initialize call adds one more handler to onClick, and none are removed here.
        _startTransactionButton.onClick.Add(new EventDelegate(() =>
        {
            WareTransactionStarted(_ware);
        }));
    }
}
