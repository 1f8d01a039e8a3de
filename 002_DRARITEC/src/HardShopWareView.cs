/*
 * Shows one shop ware through NGUI widgets: Initialize sets the object name, sprite atlas, sprite
 * and price text, and wires the button so that a click raises WareTransactionStarted with the
 * stored ware.
 */
using NGUI.AtlasGenerator;
using System;
using UnityEngine;

public class HardShopWareView : MonoBehaviour
{
    #region Fields
    [SerializeField]
    private UIButton _startTransactionButton;
    [SerializeField]
    private UISprite _texture;
    [SerializeField]
    private UILabel _priceLabel;

    private DRARITEC.Patrol.UI.ShopWare _ware;
    #endregion Fields

    #region Events
    /// <summary>
    /// The empty default delegate lets the event fire with no subscribers.
    /// </summary>
    public event Action<DRARITEC.Patrol.UI.ShopWare> WareTransactionStarted = delegate { };
    #endregion Events

    #region Methods
    public void Initialize(DRARITEC.Patrol.UI.ShopWare shopWare, AtlasList atlasList)
    {
        _ware = shopWare;
        name = _ware.ID;
        UIAtlas atlas = atlasList.GetAtlasByTextureName(_ware.TextureName);

        // When no atlas matches, the sprite keeps its current atlas.
        if (atlas != null)
        {
            _texture.atlas = atlas;
        }

        _texture.SetSprite(_ware.TextureName);
        _priceLabel.text = _ware.Price.ToString();
        // Each Initialize call adds another click handler.
        _startTransactionButton.onClick.Add(new EventDelegate(() => { WareTransactionStarted(_ware); }));
    }

    #endregion Methods
}
