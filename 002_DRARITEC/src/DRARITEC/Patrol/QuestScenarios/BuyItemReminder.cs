/*
 * Completes when the player buys a named item. It listens to TradeModel.ItemBought and shows a
 * help arrow at the main city shop until a matching purchase arrives.
 */
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.Tutorial.ArrowPointer;
using UnityDI;

namespace DRARITEC.Patrol.QuestScenarios
{
    public class BuyItemReminder : BaseReminder
    {
        [Dependency]
        public TradeModel TradeModel { private get; set; }

        [Dependency]
        public IHelpArrowController HelpArrow { get; set; }

        private string _itemName;

        public override void Initialize(Assets.Scripts.QuestScenarios.Actions.ActivateReminder action)
        {
            base.Initialize(action);
            this._itemName = action.ItemName;
            TradeModel.ItemBought += ConditionFullfiledHandler;

            // The arrow points at the same shop whatever item the action names.
            this.HelpArrow.EnableArrow(InteractiveObject.InteractiveObjectID.Shop_City_MainShop);
        }

        private void ConditionFullfiledHandler(string itemName, int quantity, int totalPrice, CurrencyType currencyType)
        {
            // Only the name decides, with an exact, case-sensitive comparison. Quantity, price and
            // currency are ignored.
            if (_itemName == itemName)
            {
                // Unsubscribing before raising means a later purchase of the same item cannot
                // complete the reminder a second time.
                this.TradeModel.ItemBought -= this.ConditionFullfiledHandler;
                this.RaiseConditionFullfiled();
                this.RuntimeTimer.Cancel(this.RaiseShowReminder);

                this.HelpArrow.DisableArrow();
            }
        }
    }
}
