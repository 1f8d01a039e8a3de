/*
 * Holds the camera and sickle tool levels, reading and writing them straight through to the saved
 * game state fetched at injection. Every assignment raises OnToolsChange. Purchases reported by
 * TradeModel can raise a level to 2 when the matching upgrade item is bought.
 */
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Trade;

using System;

using UnityDI;

namespace DRARITEC.Patrol.Data.Models
{
    public sealed class ToolsModel : IDependent
    {
        /// <summary>
        /// The empty default handler lets the setters raise the event without checking for
        /// subscribers.
        /// </summary>
        public event Action OnToolsChange = () => { };

        [Dependency]
        public ISaveController SaveController { private get; set; }

        [Dependency]
        public TradeModel TradeModel { private get; set; }

        GameState _gameState;

        public ToolsModel()
        {
        }

        public void OnInjected()
        {
            // _gameState stays null until this runs, so the level properties can only be used
            // after injection.
            _gameState = SaveController.GameState;
            TradeModel.ItemBought += OnItemBought;
        }

        public void OnDispose()
        {
            TradeModel.ItemBought -= OnItemBought;
        }

        public int CameraLevel
        {
            get { return _gameState.CameraLevel; }
            // The event fires on every assignment, even when the value is unchanged.
            set
            {
                _gameState.CameraLevel = value;

                OnToolsChange();
            }
        }

        public int SickleLevel
        {
            get { return _gameState.SickleLevel; }
            set
            {
                _gameState.SickleLevel = value;

                OnToolsChange();
            }
        }

        private void OnItemBought(string itemID, int quantity, int totalPrice, CurrencyType currencyType)
        {
            // The level is only ever raised, never lowered. A camera already at level 3 stays at
            // 3. Quantity and price are ignored.
            if (itemID == "CameraLevel2")
            {
                if (CameraLevel < 2)
                {
                    CameraLevel = 2;
                }
            }
            else if (itemID == "SickleLevel2")
            {
                if (SickleLevel < 2)
                {
                    SickleLevel = 2;
                }
            }
        }
    }

}
