/*
 * Decides what the shop can offer from the player's tool levels and the item database. The
 * constructor caches once every item that has both a DecorComponent and a Tradable component.
 * GetDecorWare then draws from that cache at random, filtering by decor type, currency type and an
 * exclusion list. Tool charges and tool upgrades are keyed by fixed item ID strings and depend on
 * the camera and sickle levels in ToolsModel.
 */
namespace DRARITEC.Patrol.Data.Managers
{
    using Collectables;
    using Data.Models;
    using Items;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using Trade;
    using UnityEngine;

    public class ShopWaresAvailabilityController
    {
        private ToolsModel _toolsModel;
        private Items.ItemDB _itemDB;

        /// <summary>
        /// Built only in the constructor, so items added to the database later are not included.
        /// </summary>
        private List<Items.Item> _decorItems;

        public ShopWaresAvailabilityController(
            ToolsModel toolsModel,
            Items.ItemDB itemDB)
        {
            _toolsModel = toolsModel;
            _itemDB = itemDB;

            _decorItems = new List<Items.Item>();
            foreach (var item in _itemDB.Items)
            {
                var tool = item.GetComponent<DecorComponent>();
                var slot = item.GetComponent<Tradable>();
                if (tool != null && slot != null)
                {
                    _decorItems.Add(item);
                }
            }
        }

        /// <summary>
        /// Returns true for "CameraCharge" when the camera level is above 0 and for "SickleCharge"
        /// when the sickle level is above 0. Any other ID returns false.
        /// </summary>
        public bool CheckInfiniteWareAvailability(string itemID)
        {
            bool result = false;
            switch (itemID)
            {
                case "CameraCharge":
                    if (_toolsModel.CameraLevel > 0)
                    {
                        result = true;
                    }
                    break;
                case "SickleCharge":
                    if (_toolsModel.SickleLevel > 0)
                    {
                        result = true;
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Only level 1 offers an upgrade. Level 0 or level 2 and higher returns string.Empty, and
        /// so does any other tool type.
        /// </summary>
        public string GetToolWare(ToolType toolType)
        {
            string wareToSell = string.Empty;
            switch (toolType)
            {
                case ToolType.Camera:
                    if (_toolsModel.CameraLevel == 1)
                    {
                        wareToSell = "CameraLevel2";
                    }
                    break;
                case ToolType.Sickle:
                    if (_toolsModel.SickleLevel == 1)
                    {
                        wareToSell = "SickleLevel2";
                    }
                    break;
            }
            return wareToSell;
        }

        /// <summary>
        /// Returns the ID of a randomly chosen decor item that matches both the decor type and the
        /// currency and is not in notAvailableWares. It returns string.Empty when nothing
        /// qualifies.
        /// </summary>
        public string GetDecorWare(DecorType decorType, CurrencyType currencyType, List<string> notAvailableWares)
        {
            string wareToSell = string.Empty;
            List<Item> availableWares = new List<Item>();
            foreach (var item in _decorItems)
            {
                // Both components are present here because the constructor only cached items that
                // have both.
                var tool = item.GetComponent<DecorComponent>();
                var slot = item.GetComponent<Tradable>();
                if (tool.DecorType != decorType || slot.CurrencyType != currencyType)
                {
                    continue;
                }
                if (notAvailableWares.Contains(item.Id))
                {
                    continue;
                }

                availableWares.Add(item);
            }

            if (availableWares.Count > 0)
            {
                // Random.Range with integer arguments excludes the upper bound, so with 3
                // candidates the index is 0, 1 or 2.
                wareToSell = availableWares[UnityEngine.Random.Range(0, availableWares.Count)].Id;
            }
            return wareToSell;
        }
    }
}
