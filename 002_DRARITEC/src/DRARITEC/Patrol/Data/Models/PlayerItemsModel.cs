using System;
using System.Linq;
using DRARITEC.Patrol.Data.Collections;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.State;
using UnityDI;

namespace DRARITEC.Patrol.Data.Models
{
    /// <summary>
    /// The player's inventory, built from the saved game state and written back to it on every
    /// change, so the state is current when others read it.
    /// </summary>
    public class PlayerItemsModel : IPlayerItemsModel
    {
        public event Action IncreaseSuccess = () => { };
        public event Action IncreaseFailed = () => { };

        [Dependency]
        public ISaveController SaveController { private get; set; }

        [Dependency]
        public CollectableGroupsDB CollectableGroupsDB { private get; set; }

        [Dependency]
        public InventoryIncresable InventoryIncresable { private get; set; }

        private LimitedItemWithChargesCollection _inventory;

        /// <summary>
        /// Created on first use, so models injected before this one can already subscribe to it.
        /// </summary>
        public ILimitedItemCollection Inventory
        {
            get { return ChargesInventory; }
        }

        public int GetCameraChargesCount
        {
            get { return ChargesInventory.CameraChargeCount; }
        }

        public int GetSickleChargesCount
        {
            get { return ChargesInventory.SickleChargesCount; }
        }

        private LimitedItemWithChargesCollection ChargesInventory
        {
            get
            {
                if (_inventory == null)
                {
                    CreateInventory();
                }
                return _inventory;
            }
        }

        public int GetPriceToIncreaseCapacity
        {
            get { return InventoryIncresable.GetIncreaseInventoryPrice(); }
        }

        public int GetConcreteItemQuantity(string itemId)
        {
            return Inventory.GetQuantity(itemId);
        }

        /// <summary>
        /// Sum over every item of the group, whatever its stars; an unknown group counts 0.
        /// </summary>
        public int GetCollectableGroupItemsQuantity(string groupID)
        {
            var group = CollectableGroupsDB.GetByID(groupID);
            if (group == null)
            {
                return 0;
            }
            return group.ItemsId.Distinct().Sum(x => Inventory.GetQuantity(x));
        }

        /// <summary>
        /// With isStoreOn the slots are paid for in hard currency through InventoryIncresable,
        /// which sends the player to the bank when short; without it they are given free (a bought
        /// offer). With isCollectAfter the collectible that did not fit is collected once the
        /// slots are added.
        /// </summary>
        public void IncreaseInventoryCapacity(int count = 8, bool isStoreOn = true, bool isCollectAfter = false)
        {
            if (isStoreOn && !InventoryIncresable.IncreaseInventoryCapacity())
            {
                IncreaseFailed();
                return;
            }

            Inventory.Capacity += count;
            IncreaseSuccess();

            if (isCollectAfter)
            {
                InventoryIncresable.CollectFamiliar();
            }
        }

        private void CreateInventory()
        {
            var state = SaveController.GameState;
            _inventory = new LimitedItemWithChargesCollection(
                state.InventoryCapacity,
                state.InventoryKeys.ToArray(),
                state.InventoryValues.ToArray(),
                state.InventoryCameraCharges,
                state.InventorySickleCharges);

            // Subscribed at creation, before anyone else can subscribe, so others reading the state
            // from these events already see it updated.
            _inventory.OnCollectionChanged += WriteToGameState;
            _inventory.OnCapacityChanged += WriteToGameState;
        }

        private void WriteToGameState()
        {
            var state = SaveController.GameState;
            var items = _inventory.InternalItemCollection.Dict;

            // The lists are refilled in place: InventoryValues[i] belongs to InventoryKeys[i].
            state.InventoryKeys.Clear();
            state.InventoryValues.Clear();
            foreach (var pair in items)
            {
                state.InventoryKeys.Add(pair.Key);
                state.InventoryValues.Add(pair.Value);
            }
            state.InventoryCameraCharges = _inventory.CameraChargeCount;
            state.InventorySickleCharges = _inventory.SickleChargesCount;
            state.InventoryCapacity = _inventory.Capacity;
        }
    }
}
