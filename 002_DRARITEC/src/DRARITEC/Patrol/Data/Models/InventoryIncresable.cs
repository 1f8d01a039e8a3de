/*
 * Sells increases of inventory capacity for hard currency. The price of each step comes from a
 * list in UpInventorySettings, indexed by the level kept in the saved game state.
 * IncreaseInventoryCapacity checks the balance through CurrencyModel, spends it, then advances and
 * saves the level; when the player is short, it opens the bank alert instead. Separately,
 * CollectFamiliar hands the item chosen by PermomentCollectModel to CharacterControl. OnInjected
 * must run first, because it loads both the level and the price list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Patrol.Collectables;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Interactivity.Character;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.UI;
using DRARITEC.Patrol.Warning;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.Data.Models
{
    public class InventoryIncresable : IDependent
    {
        [Dependency]
        public ISaveController SaveController
        {private get; set; }
        
        [Dependency]
        public CurrencyModel CurrencyModel { private get; set; }

        [Dependency]
        public UpInventorySettings UpInventorySettings { get; set; }
        [Dependency]
        public AllertHelper AllertHelper { private get; set; }
        [Dependency]
        public BankMediator BankMediator { private get; set; }
        [Dependency]
        public OfferMediator OfferMediator { private get; set; }
        [Dependency]
        public CharacterControl CharacterControl { private get; set; }
        [Dependency]
        public PermomentCollectModel PermomentCollectModel { private get; set; }

        private event Action _increaseButtonActivated = delegate { };

        public event Action IncreaseButtonActivated
        {
            add { _increaseButtonActivated += value; }
            remove { _increaseButtonActivated -= value; }
        }

        
        /// <summary>
        /// Index into _upSettingList for the next purchase; it is written to
        /// GameState.UpInventorySlotLvl whenever it changes.
        /// </summary>
        private int _currentInventoryLvl;

        private List<int> _upSettingList;

        /// <summary>
        /// Returns true only when the purchase went through. The currency is spent before the level
        /// advances, so the price charged is the one for the current level.
        /// </summary>
        public bool IncreaseInventoryCapacity()
        {
            if (!_upSettingList.Any())
            {
                Debug.LogWarning("No data of UpInventory hard cost");
                return false;
            }
            int hardPriceToIncrease = GetIncreaseInventoryPrice();

            if (CurrencyModel.CheckIfHasEnoughCurrency(hardPriceToIncrease, CurrencyType.Hard))
            {
                CurrencyModel.SpendCurrency(hardPriceToIncrease, CurrencyType.Hard);
                ChangeCurrentInvUpLevel();
                return true;
            }
            // Reached only when the balance check fails.
            AllertHelper.ShowAllertToBank(CurrencyType.Hard);
            
            return false;
        }
        
        public int GetIncreaseInventoryPrice()
        {
            if (!_upSettingList.Any())
            {
                Debug.LogWarning("No data of UpInventory hard cost");
                return 0;
            }

            // Relies on the saved level being a valid index into the price list.
            return _upSettingList[_currentInventoryLvl];
        }
        
        /// <summary>
        /// Calls the item provider before checking the activation flag; items of any type other
        /// than Familiar or Plant are ignored.
        /// </summary>
        public void CollectFamiliar()
        {
            CollectItemState item = PermomentCollectModel.GetItemToPermomentModel();

            if (PermomentCollectModel.IsActivatePermoment && item != null)
            {
                if (item.CollectableType == CollectableType.Familiar)
                {
                    CharacterControl.CollectFamiliar(item.Name, item.Star);
                }
                
                if (item.CollectableType == CollectableType.Plant)
                {
                    CharacterControl.CollectPlant(item.Name, item.Star);
                }
            }
        }
        
        private void ChangeCurrentInvUpLevel()
        {
            // Stops at the last price entry. With prices [10, 20, 30], the level goes 0 to 1 to 2
            // and then stays at 2, so each further purchase costs 30.
            if (_upSettingList.Count-1 > _currentInventoryLvl)
            {
                _currentInventoryLvl++;
                SaveController.GameState.UpInventorySlotLvl = _currentInventoryLvl;
            }
        }
        
        public void OnInjected()
        {
            _currentInventoryLvl = SaveController.GameState.UpInventorySlotLvl;
            // ToList copies the prices at injection time into a separate list.
            _upSettingList = UpInventorySettings.HardToUpInventory.ToList();
        }
    }
}
