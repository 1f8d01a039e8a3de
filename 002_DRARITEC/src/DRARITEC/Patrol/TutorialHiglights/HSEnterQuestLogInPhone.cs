/*
 * Tutorial strategy that guides the player through opening the phone from the HUD, opening the
 * quest log and closing the phone. Run subscribes all the main click handlers at once, and the
 * ClickState field decides which clicks count, so a click that comes out of order is ignored.
 * Opening the quest log shows a tooltip and lights the close button after a delay of 1 on the
 * runtime timer. Closing the phone before the quest log is opened returns the flow to the HUD
 * step.
 */
using DRARITEC.Patrol.Dialogues;
using DRARITEC.Patrol.TimeManagement;
using DRARITEC.Patrol.Tutorial;
using UnityDI;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public class HSEnterQuestLogInPhone : IStrategy
    {
        [Dependency] public DialogueMediator DialogueMediator { get; set; }
        [Dependency] public TextDB TMessagesDb { get; set; }
        [Dependency] public IRuntimeTimer RuntimeTimer { get; set; }

        /// <summary>
        /// Starts at WaitHudMobileClick, the enum's default value, because Run never assigns it.
        /// </summary>
        private ClickState _currentState;
        private IStrategyContext _context;

        public void Run(IStrategyContext context)
        {
            _context = context;
            _context.SubscribeForClickEvent(ClickedMobileInHud, PointName.HudPhone);
            _context.SubscribeForClickEvent(ClickedQuestLogInMobile, PointName.PhoneQuests);
            _context.SubscribeForClickEvent(ClickedCloseInMobile, PointName.PhoneClose);
            _context.SubscribeForClickEvent(ClickedCloseInMobile, PointName.PhoneFade);
            _context.SetParticlesEnabled(PointName.HudPhone, true);
        }

        public void Stop()
        {
            _context.UnSubscribeForClickEvent(ClickedMobileInHud, PointName.HudPhone);
            _context.UnSubscribeForClickEvent(ClickedQuestLogInMobile, PointName.PhoneQuests);
            _context.UnSubscribeForClickEvent(ClickedCloseInMobile, PointName.PhoneClose);
            _context.UnSubscribeForClickEvent(ClickedCloseInMobile, PointName.PhoneFade);
            _context.UnSubscribeForClickEvent(IfPressedNotQuestsButton, PointName.PhoneBankButton);
            _context.SetParticlesEnabled(PointName.HudPhone, false);
            _context.SetParticlesEnabled(PointName.PhoneQuests, false);
            _context.SetParticlesEnabled(PointName.PhoneClose, false);
            // Cancels a pending close highlight so it cannot light after the strategy has stopped.
            RuntimeTimer.Cancel(DelayedCloseHL);
        }

        private void ClickedMobileInHud()
        {
            if (_currentState != ClickState.WaitHudMobileClick)
                return;
            _currentState = ClickState.WaitQuestLogClick;
            _context.SetParticlesEnabled(PointName.HudPhone, false);
            _context.SetParticlesEnabled(PointName.PhoneQuests, true);
            // The bank button listener only removes the quest highlight; the state stays
            // WaitQuestLogClick, so a later quest log click still advances.
            _context.SubscribeForClickEvent(IfPressedNotQuestsButton, PointName.PhoneBankButton);
        }

        private void IfPressedNotQuestsButton()
        {
            _context.SetParticlesEnabled(PointName.PhoneQuests, false);
            _context.UnSubscribeForClickEvent(IfPressedNotQuestsButton, PointName.PhoneBankButton);
        }

        private void ClickedQuestLogInMobile()
        {
            if (_currentState != ClickState.WaitQuestLogClick)
                return;
            _currentState = ClickState.WaitClosePhoneClick;
            _context.SetParticlesEnabled(PointName.PhoneQuests, false);
            DialogueMediator.ShowTooltip(TMessagesDb.GetMessageData(TutorialMessage.QuestLogOpened).MessageText);
            // The close button is lit only after this delay, while the quest log tooltip is
            // already showing.
            RuntimeTimer.Invoke(DelayedCloseHL, 1);
            _context.SubscribeForClickEvent(BackInMobileClick, PointName.PhoneBackInQuests);
        }

        private void BackInMobileClick()
        {
            DialogueMediator.HideTooltip();
        }

        private void ClickedCloseInMobile()
        {
            DialogueMediator.HideTooltip();
            // Closing from WaitClosePhoneClick finishes the sequence. Closing from
            // WaitQuestLogClick rewinds to the HUD step and moves the glow back to the phone
            // button. In WaitHudMobileClick or Done only the tooltip is hidden.
            switch (_currentState)
            {
                case ClickState.WaitClosePhoneClick:
                    _context.SetParticlesEnabled(PointName.PhoneClose, false);
                    _currentState = ClickState.Done;
                    break;
                case ClickState.WaitQuestLogClick:
                    _currentState = ClickState.WaitHudMobileClick;
                    _context.SetParticlesEnabled(PointName.HudPhone, true);
                    _context.SetParticlesEnabled(PointName.PhoneQuests, false);
                    break;
            }
        }
        
        private void DelayedCloseHL()
        {
            _context.SetParticlesEnabled(PointName.PhoneClose, true);
        }

        /// <summary>
        /// Steps in order; in Done no further click changes anything.
        /// </summary>
        private enum ClickState
        {
            WaitHudMobileClick,
            WaitQuestLogClick,
            WaitClosePhoneClick,
            Done
        }
    }
}
