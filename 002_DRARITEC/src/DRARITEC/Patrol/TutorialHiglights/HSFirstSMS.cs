/*
 * Walks the player from the HUD phone button into the phone's messages screen. The particle
 * highlight moves as each click lands, and a tooltip appears once the messages open. If the phone
 * window is already open when Run is called, setup waits for MobileMediator.OnHideWindow so the
 * sequence starts from a closed phone. _currentState orders the clicks: HUD phone first, then
 * messages, and the close button steps back from the messages step. Stop removes every
 * subscription and both highlights, whichever step was reached.
 */
using DRARITEC.Patrol.Dialogues;
using DRARITEC.Patrol.Tutorial;
using DRARITEC.Patrol.UI;
using UnityDI;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public class HSFirstSMS : IStrategy
    {
        [Dependency] public TextDB TextDB { get; set; }

        [Dependency] 
        public DialogueMediator DialogueMediator { get; set; }

        [Dependency] 
        public MobileMediator MobileMediator { get; set; }

        /// <summary>
        /// Starts at HudMobileClickWait, the enum's first value, so the HUD phone click is expected
        /// first.
        /// </summary>
        private ClickState _currentState;
        private IStrategyContext _context;

        /// <summary>
        /// Limits the messages tooltip to one showing, even if the messages screen is opened more
        /// than once.
        /// </summary>
        private bool _hintShown;

        public void Run(IStrategyContext context)
        {
            _context = context;

            if (MobileMediator.IsWindowActive)
            {
                MobileMediator.OnHideWindow += OnMoblieHide;
            }
            else
            {
                _context.SubscribeForClickEvent(ClickedMessagesInMobile, PointName.PhoneMessages);
                _context.SubscribeForClickEvent(ClickedMobileInHud, PointName.HudPhone);
                _context.SubscribeForClickEvent(ClickedCloseInMobile, PointName.PhoneClose);
                _context.SetParticlesEnabled(PointName.HudPhone, true);
            }

        }

        /// <summary>
        /// Unhooks itself so later window hides do not add the click handlers again, then does the
        /// same setup as the closed-phone branch of Run.
        /// </summary>
        private void OnMoblieHide()
        {
            MobileMediator.OnHideWindow -= OnMoblieHide;
            _context.SubscribeForClickEvent(ClickedMessagesInMobile, PointName.PhoneMessages);
            _context.SubscribeForClickEvent(ClickedMobileInHud, PointName.HudPhone);
            _context.SubscribeForClickEvent(ClickedCloseInMobile, PointName.PhoneClose);
            _context.SetParticlesEnabled(PointName.HudPhone, true);
        }

        public void Stop()
        {
            _context.UnSubscribeForClickEvent(ClickedMessagesInMobile, PointName.PhoneMessages);
            _context.UnSubscribeForClickEvent(ClickedMobileInHud, PointName.HudPhone);
            _context.UnSubscribeForClickEvent(ClickedCloseInMobile, PointName.PhoneClose);
            _context.UnSubscribeForClickEvent(BackInMobileClick, PointName.PhoneBackInMessages);
            _context.SetParticlesEnabled(PointName.HudPhone, false);
            _context.SetParticlesEnabled(PointName.PhoneMessages, false);
            MobileMediator.OnHideWindow -= OnMoblieHide;
        }

        private void ClickedMobileInHud()
        {
            // HUD phone clicks count only while the sequence is waiting for them. Once it is
            // complete they change nothing.
            if (_currentState != ClickState.HudMobileClickWait) return;
            _currentState = ClickState.MessagesClickWait;
            _context.SetParticlesEnabled(PointName.HudPhone, false);
            _context.SetParticlesEnabled(PointName.PhoneMessages, true);
        }

        private void ClickedMessagesInMobile()
        {
            // Marks the sequence complete whatever the prior state was.
            _currentState = ClickState.CompleteSequence;
            _context.SetParticlesEnabled(PointName.PhoneMessages, false);
            // After this subscription the back button only hides the tooltip; Stop
            // unsubscribes it.
            _context.SubscribeForClickEvent(BackInMobileClick, PointName.PhoneBackInMessages);
            if (!_hintShown)
            {
                DialogueMediator.ShowTooltip(TextDB.GetMessageData(TutorialMessage.MessagesOpened).MessageText);
                _hintShown = true;
            }
        }

        private void BackInMobileClick()
        {
             DialogueMediator.HideTooltip();
        }

        private void ClickedCloseInMobile()
        {
            DialogueMediator.HideTooltip();
            if (_currentState == ClickState.CompleteSequence)
                return;

            // Closing the phone while waiting for the messages click rolls back one step and
            // relights the HUD phone so the player can reopen it.
            if (_currentState == ClickState.MessagesClickWait)
            {
                _currentState = ClickState.HudMobileClickWait;
                _context.SetParticlesEnabled(PointName.HudPhone, true);
                _context.SetParticlesEnabled(PointName.PhoneMessages, false);
            }
        }


        private enum ClickState
        {
            HudMobileClickWait,
            MessagesClickWait,
            CompleteSequence
        }
    }
}
