/*
 * Tutorial strategy triggered by the first familiar the player gains. It watches inventory
 * additions, and once an item with a FamiliarComponent is added it stops watching and, after a
 * delay of 2.5 on the runtime timer, lights the familiar pedia button on the HUD. Opening the
 * pedia shows a message, continuing it highlights the close button, and closing the pedia by
 * button or fade hides the message.
 */
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Dialogues;
using DRARITEC.Patrol.Items;
using DRARITEC.Patrol.TimeManagement;
using DRARITEC.Patrol.Tutorial;
using UnityDI;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public class HSFamiliarPediaEnter : IStrategy
    {

        [Dependency] public IPlayerItemsModel PlayerItemsModel { get; set; }
        [Dependency] public DialogueMediator DialogueMediator { get; set; }
        [Dependency] public TextDB TMessagesDb { get; set; }
        [Dependency] public ItemDB ItemDb { get; set; }
        [Dependency] public IRuntimeTimer RuntimeTimer { get; set; }


        private IStrategyContext _context;

        public void Run(IStrategyContext context)
        {
            _context = context;
            PlayerItemsModel.Inventory.OnAddElement += OnAddedElement;
        }

        public void Stop()
        {
            PlayerItemsModel.Inventory.OnAddElement -= OnAddedElement;
            _context.SetParticlesEnabled(PointName.HudFamilliarPedia, false);
            _context.UnSubscribeForClickEvent(OnClickedFamInHud, PointName.HudFamilliarPedia);
            _context.UnSubscribeForClickEvent(OnPediaClosed, PointName.FamilliarPediaClose);
            _context.UnSubscribeForClickEvent(OnPediaClosed, PointName.FamilliarPediaFade);
            DialogueMediator.ContinueButtonClicked -= OnHintContinue;
            DialogueMediator.Hide();
        }

        private void OnAddedElement(string id, int quantity)
        {
            var item = ItemDb.GetById(id);
            // Ids the item database does not know and items without a familiar component are
            // skipped, leaving the inventory handler in place for the next addition.
            if (item == null)
                return;
            if (item.GetComponent<FamiliarComponent>() == null)
                return;
            // Unsubscribing before scheduling means a second familiar added during the delay does
            // not schedule DelayedStart again.
            PlayerItemsModel.Inventory.OnAddElement -= OnAddedElement;
            RuntimeTimer.Invoke(DelayedStart,2.5f);
        }

        private void DelayedStart()
        {
            _context.SetParticlesEnabled(PointName.HudFamilliarPedia, true);
            _context.SubscribeForClickEvent(OnClickedFamInHud, PointName.HudFamilliarPedia);
        }
        private void OnClickedFamInHud()
        {
            DialogueMediator.ShowMessage(TMessagesDb.GetMessageData(TutorialMessage.PediaOpened).MessageText, false,
                false);
            _context.SetParticlesEnabled(PointName.HudFamilliarPedia, false);
            _context.UnSubscribeForClickEvent(OnClickedFamInHud, PointName.HudFamilliarPedia);
            // Close and fade both end the pedia, so both are bound to the same handler.
            _context.SubscribeForClickEvent(OnPediaClosed, PointName.FamilliarPediaClose);
            _context.SubscribeForClickEvent(OnPediaClosed, PointName.FamilliarPediaFade);
            DialogueMediator.ContinueButtonClicked += OnHintContinue;
        }

        private void OnHintContinue()
        {
            DialogueMediator.ContinueButtonClicked -= OnHintContinue;
            _context.SetParticlesEnabled(PointName.FamilliarPediaClose, true);
        }

        private void OnPediaClosed()
        {
            // The close glow is turned off even if the hint was never continued; in that case
            // OnHintContinue stays subscribed until Stop.
            _context.SetParticlesEnabled(PointName.FamilliarPediaClose, false);
            DialogueMediator.Hide();
            _context.UnSubscribeForClickEvent(OnPediaClosed, PointName.FamilliarPediaClose);
            _context.UnSubscribeForClickEvent(OnPediaClosed, PointName.FamilliarPediaFade);
        }
    }
}
