/*
 * Runs the hard-currency decor shop. On initialization it collects each item that has a decor
 * component and is tradable with IsDonatable set. On each Show it lists the items of the decor
 * type that matches the requested shop, each offered up to the attic slots still free for that
 * type. Show reads the shop from the root's shared integer, so that value must be set before Show,
 * and Initialize must come first because it creates the view. A confirmed purchase goes through
 * the trade model and, on success, rebuilds the list so the offered counts drop.
 */
using DRARITEC.Patrol.Customization;
using DRARITEC.Patrol.Data;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Definition.Upgrade;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Items;
using DRARITEC.Patrol.System;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.UI;
using NGUI.AtlasGenerator;
using System.Collections.Generic;
using System.Linq;
using UnityDI;
using UnityEngine;

public class HardShopMediator : IGuiPanel
{
    #region - Dependency Fields -

    [Dependency] public PrefabsProvider PrefabsProvider { private get; set; }
    [Dependency] public IGuiRoot GuiRoot { private get; set; }
    [Dependency] public AtlasList AtlasList { private get; set; }
    [Dependency] public ItemDB ItemDB { private get; set; }
    [Dependency] public TradeHelper TradeHelper { private get; set; }
    [Dependency] public TradeModel TradeModel { private get; set; }
    [Dependency] public ShopTransactionMediator ShopTransactionMediator { private get; set; }
    [Dependency] public AtticSlotCountDB AtticSlotCountDB { private get; set; }
    [Dependency] public AtticModel AtticModel { private get; set; }
    [Dependency] public IAtticMediator AtticMediator { private get; set; }

    #endregion

    private HardShopView _view;
    private ShopID _shopID;
    /// <summary>
    /// This is filled once in Initialize, so later changes to ItemDB are not picked up.
    /// </summary>
    private List<Item> _decorItems;

    #region - IGuiPanel -

    public GuiPanelID GuiPanelId { get { return GuiPanelID.HardShop; } }

    public void Show()
    {
        // The shop to open arrives as the root's shared integer and is cast to a ShopID.
        _shopID = (ShopID)GuiRoot.IntTemp;
        BuildShowcase();
    }

    public void Hide()
    {
        _view.gameObject.SetActive(false);
    }

    public void Initialize(Transform uiRoot)
    {
        _view = NGUITools.AddChild(uiRoot.gameObject, PrefabsProvider.HardShop.Value).GetComponent<HardShopView>();
        _view.gameObject.name = PrefabsProvider.HardShop.Value.name;
        _view.CloseButtonClicked += Hide;

        _decorItems = new List<Item>();
        
        foreach (Item item in ItemDB.Items)
        {
            DecorComponent decorComponent = item.GetComponent<DecorComponent>();
            Tradable tradable = item.GetComponent<Tradable>();
            if (decorComponent != null && tradable != null && tradable.IsDonatable)
            {
                _decorItems.Add(item);
            }
        }

        _view.Initialize(AtlasList, PrefabsProvider.HardShopWare.Value);
        _view.TransactionStarted += OnTransactionStarted;
    }

    #endregion

    #region - Internal -

    private void BuildShowcase()
    {
        List<ShopWare> wares = new List<ShopWare>();

        List<Item> filteredItems = new List<Item>();
        // Frame is the default, so any shop other than Photo or Garden also lists frames.
        DecorType decorType = DecorType.Frame;

        if (_shopID == ShopID.Photo)
        {
            decorType = DecorType.Frame;
        }
        else if (_shopID == ShopID.Garden)
        {
            decorType = DecorType.Vase;
        }

        foreach (Item item in _decorItems)
        {
            DecorComponent decorComponent = item.GetComponent<DecorComponent>();
            if (decorComponent.DecorType == decorType)
            {
                filteredItems.Add(item);
            }
        }

        foreach (Item item in filteredItems)
        {
            ShopWare ware = new ShopWare();

            ware.ID = item.Id;
            ware.Price = TradeHelper.GetHardShopPrice(item.Id);
            ware.CurrencyType = CurrencyType.Hard;

            // Looks for this item among the current attic storage entries of the same decor type.
            // The result is null when none of this item is placed.
            AcStorageItemDefinition sameItem = AtticMediator.CurrentStorage
                .SortOutWrongDecorType(decorType, ItemDB)
                .ConvertAndSort(ItemDB)
                .ToList()
                .FirstOrDefault(x => x.ItemID == ware.ID);

            int placedItems = 0;

            // Offered quantity is the slot count for the attic level and decor type, minus the
            // copies of this item already placed. With 4 slots and 1 placed, 3 are offered; with 4
            // placed the quantity is 0 and the ware is left out by the check below.
            ware.Quantity = AtticSlotCountDB.SlotCounts[AtticModel.Level][decorType];

            if (sameItem != null)
            {
                placedItems = sameItem.StorageIDs.Count;
            }

            ware.Quantity -= placedItems;
            ware.IsCollectable = false;
            ware.TextureName = ItemDB.GetById(ware.ID).GetTextureName();

            if (ware.Quantity > 0)
            {
                wares.Add(ware);
            }
        }

        // The view is activated here rather than in Show, so a rebuild after a purchase also
        // leaves it shown.
        _view.gameObject.SetActive(true);
        _view.BuildGrid(wares);
    }

    #endregion

    #region - Transaction -

    private void OnTransactionStarted(ShopWare ware)
    {
        // The free-slot count is kept as the transaction limit, while the ware's quantity is
        // replaced by TradeHelper's affordable amount for the price and currency.
        int max = ware.Quantity;
        ware.Quantity = TradeHelper.GetAffordableQuantity(ware.Quantity, ware.Price, ware.CurrencyType);
        ShopTransactionMediator.TransactionConfirmed += OnTransactionConfirmed;
        ShopTransactionMediator.TransactionCancelled += OnTransactionCancelled;
        ShopTransactionMediator.StartTransaction(ware, max, ShopTransactionType.Buy, false, true);
    }

    /// <summary>
    /// Handlers are removed first, so each transaction is handled once. Only a buy is handled. A
    /// successful TryBuy rebuilds the list so the remaining slot counts are recomputed.
    /// </summary>
    private void OnTransactionConfirmed(string itemID, int quantity, ShopTransactionType transactionType)
    {
        ShopTransactionMediator.TransactionConfirmed -= OnTransactionConfirmed;
        ShopTransactionMediator.TransactionCancelled -= OnTransactionCancelled;

        if (transactionType == ShopTransactionType.Buy)
        {
            if (TradeModel.TryBuy(itemID, quantity, true, true))
            {
                BuildShowcase();
            }
        }   
    }

    /// <summary>
    /// Cancelling only removes the handlers and leaves the list as it is.
    /// </summary>
    private void OnTransactionCancelled()
    {
        ShopTransactionMediator.TransactionConfirmed -= OnTransactionConfirmed;
        ShopTransactionMediator.TransactionCancelled -= OnTransactionCancelled;
    }

    #endregion
}
