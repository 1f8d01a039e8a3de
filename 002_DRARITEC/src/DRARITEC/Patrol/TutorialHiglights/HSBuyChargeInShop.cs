/*
 * Tutorial strategy for buying a charge in a shop. Entering any shop starts listening for slot
 * selection and shows a message after a delay of 1.0 on the runtime timer. Choosing an Infinite
 * slot replaces it with a second message, and continuing that message highlights the count slider
 * and waits for OK or Cancel in the count window. Either button moves the highlight to the exit
 * button. Leaving the shop, like Stop, runs the shared cleanup.
 */
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Managers;
using DRARITEC.Patrol.Dialogues;
using DRARITEC.Patrol.TimeManagement;
using DRARITEC.Patrol.Tutorial;
using UnityDI;


namespace DRARITEC.Patrol.TutorialHiglights
{
    public class HSBuyChargeInShop : IStrategy
    {
        [Dependency] public DialogueMediator DialogueMediator { get; set; }
        [Dependency] public ShopsManager ShopsManager { get; set; }
        [Dependency] public TextDB TMessagesDb { get; set; }
        [Dependency] public IRuntimeTimer RuntimeTimer { get; set; }

        private IStrategyContext _context;

        public void Run(IStrategyContext context)
        {
            _context = context;
            ShopsManager.OnShopEnter += OnShopEnter;
        }

        public void Stop()
        {
            UnsubscribeAllWithDisable();
        }

        private void OnShopEnter(ShopID shopId)
        {
            // Only the first shop entry drives the tutorial; later entries are not observed.
            ShopsManager.OnShopEnter -= OnShopEnter;
            ShopsManager.OnSlotSelected += OnSlotSelected;
            RuntimeTimer.Invoke(ShowDialogDelayed, 1.0f);
        }

        private void ShowDialogDelayed()
        {
            DialogueMediator.ShowMessage(TMessagesDb.GetMessageData(TutorialMessage.ShopEntered).MessageText, false,
                false);
        }

        private void OnSlotSelected(ShopSlotType type)
        {
            // Other slot types are ignored and the handler stays subscribed until an Infinite
            // slot is chosen.
            if (type != ShopSlotType.Infinite)
                return;

            // The shop-entered message may still be showing, so it is hidden before the next one
            // appears.
            DialogueMediator.Hide();
            ShopsManager.OnSlotSelected -= OnSlotSelected;
            DialogueMediator.ShowMessage(TMessagesDb.GetMessageData(TutorialMessage.ShopCountSelect).MessageText, false,
                false);
            DialogueMediator.ContinueButtonClicked += OnClick2ndDialog;
        }
        private void OnClick2ndDialog()
        {
            DialogueMediator.ContinueButtonClicked -= OnClick2ndDialog;
            _context.SetParticlesEnabled(PointName.ShopCountWindowSlider, true);
            _context.SubscribeForClickEvent(OnBuyWindowClosed,
                PointName.ShopCountWindowCancel);
            _context.SubscribeForClickEvent(OnBuyWindowClosed,
                PointName.ShopCountWindowOk);
        }

        private void OnBuyWindowClosed()
        {
            _context.SetParticlesEnabled(PointName.ShopCountWindowSlider, false);
            _context.SetParticlesEnabled(PointName.ShopExitButton, true);
            // OK and Cancel both lead here, so the tutorial ends on shop exit whether or not
            // anything was bought.
            ShopsManager.OnShopExited += OnShopClosedAfterBuy;
        }

        private void OnShopClosedAfterBuy(ShopID shopId)
        {
            UnsubscribeAllWithDisable();
        }

        /// <summary>
        /// Shared by Stop and shop exit: it detaches the handlers from every step and turns off
        /// both highlights, so it works wherever the flow stands.
        /// </summary>
        private void UnsubscribeAllWithDisable()
        {
            DialogueMediator.Hide();
            _context.SetParticlesEnabled(PointName.ShopCountWindowSlider, false);
            ShopsManager.OnSlotSelected -= OnSlotSelected;
            ShopsManager.OnShopEnter -= OnShopEnter;
            ShopsManager.OnShopExited -= OnShopClosedAfterBuy;
            DialogueMediator.ContinueButtonClicked -= OnClick2ndDialog;
            _context.UnSubscribeForClickEvent(OnBuyWindowClosed,
                PointName.ShopCountWindowCancel);
            _context.UnSubscribeForClickEvent(OnBuyWindowClosed,
                PointName.ShopCountWindowOk);
            _context.SetParticlesEnabled(PointName.ShopExitButton, false);
        }
    }
}
