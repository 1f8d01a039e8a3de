/*
 * Guides the player from the received-items popup into the inventory and back out. Dismissing the
 * popup by its OK button or its fade region unhooks both and highlights the HUD inventory button.
 * Opening the inventory shows a tooltip, listens for the bank button and for closing, and
 * highlights the close button after a timer delay of 1. Closing sets _complete, hides the tooltip
 * and cancels the pending highlight. Stop cancels the timer and removes every subscription and
 * highlight from any step.
 */
using DRARITEC.Patrol.Dialogues;
using DRARITEC.Patrol.Tutorial;
using UnityDI;
using DRARITEC.Patrol.TimeManagement;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public class HSInventoryEnter : IStrategy
    {
        [Dependency] 
        public DialogueMediator DialogueMediator { get; set; }

        [Dependency] 
        public TextDB TMessagesDb { get; set; }
        
        [Dependency] 
        public IRuntimeTimer RuntimeTimer { get; set; }

        /// <summary>
        /// Set once the inventory is closed; from then on ClickedInventory does nothing.
        /// </summary>
        private bool _complete;
        private IStrategyContext _context;

        public void Run(IStrategyContext context)
        {
            _context = context;
            // Both popup points share one handler, so whichever is clicked first moves the step
            // on.
            _context.SubscribeForClickEvent(WaitGetItemsThenEnableHS, PointName.ReceivedItemsOk);
            _context.SubscribeForClickEvent(WaitGetItemsThenEnableHS, PointName.ReceivedItemsFade);
        }

        private void WaitGetItemsThenEnableHS()
        {
            _context.UnSubscribeForClickEvent(WaitGetItemsThenEnableHS, PointName.ReceivedItemsOk);
            _context.UnSubscribeForClickEvent(WaitGetItemsThenEnableHS, PointName.ReceivedItemsFade);

            _context.SubscribeForClickEvent(ClickedInventory, PointName.HudInventory);
            _context.SetParticlesEnabled(PointName.HudInventory,true);
        }

        private void ClickedInventory()
        {
            if (_complete) return;
            
            _context.SubscribeForClickEvent(OnBankClick, PointName.InventoryBankButton);
            
            _context.UnSubscribeForClickEvent(ClickedInventory, PointName.HudInventory);
            _context.SetParticlesEnabled(PointName.HudInventory, false);

            _context.SubscribeForClickEvent(OnInventoryClose, PointName.InventoryClose);
            _context.SubscribeForClickEvent(OnInventoryClose, PointName.InventoryFade);

            DialogueMediator.ShowTooltip(TMessagesDb.GetMessageData(TutorialMessage.InventoryOpened).MessageText);

            // If the inventory is closed within the delay, OnInventoryClose cancels this call and
            // the close button is never highlighted.
            RuntimeTimer.Invoke(DelayedClose, 1);
        }

   

        private void OnInventoryClose()
        {
            _complete = true;
            DialogueMediator.HideTooltip();
            // Cancelling here stops a late DelayedClose from lighting the close button after the
            // step has ended.
            RuntimeTimer.Cancel(DelayedClose);
            _context.UnSubscribeForClickEvent(OnInventoryClose, PointName.InventoryClose);
            _context.UnSubscribeForClickEvent(OnBankClick, PointName.InventoryBankButton);

            _context.SetParticlesEnabled(PointName.InventoryClose, false);
        }

        /// <summary>
        /// Clicking the bank button only hides the tooltip. The close and bank subscriptions stay
        /// until the inventory closes.
        /// </summary>
        private void OnBankClick()
        {
            DialogueMediator.HideTooltip();
        }

        private void DelayedClose()
        {
            _context.SetParticlesEnabled(PointName.InventoryClose,true);
        }

        public void Stop()
        {
            _context.UnSubscribeForClickEvent(OnBankClick, PointName.InventoryBankButton);
            _context.UnSubscribeForClickEvent(ClickedInventory, PointName.HudInventory);
            _context.UnSubscribeForClickEvent(WaitGetItemsThenEnableHS, PointName.ReceivedItemsOk);
            _context.UnSubscribeForClickEvent(WaitGetItemsThenEnableHS, PointName.ReceivedItemsFade);
            _context.UnSubscribeForClickEvent(OnInventoryClose, PointName.InventoryClose);
            _context.UnSubscribeForClickEvent(OnInventoryClose, PointName.InventoryFade);
            DialogueMediator.HideTooltip();
            _context.SetParticlesEnabled(PointName.HudInventory, false);
            _context.SetParticlesEnabled(PointName.InventoryClose, false);
            RuntimeTimer.Cancel(DelayedClose);
        }
    }
}
