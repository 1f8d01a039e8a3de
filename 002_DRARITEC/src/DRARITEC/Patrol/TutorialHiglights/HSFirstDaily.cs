/*
 * Tutorial strategy that leads the player to the daily quests. The HUD phone button glows, opening
 * the phone moves the glow to the daily quests entry, and opening that entry shows a message. Run
 * subscribes the phone, daily quests and close handlers at once, and the ClickState field filters
 * the phone click. Closing the phone before the daily quests are opened rewinds to the HUD step.
 */
using DRARITEC.Patrol.Dialogues;
using DRARITEC.Patrol.Tutorial;
using UnityDI;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public class HSFirstDaily : IStrategy
    {
        [Dependency] public TextDB TextDB { get; set; }
        [Dependency] public DialogueMediator DialogueMediator { get; set; }

        /// <summary>
        /// Defaults to HudMobileClickWait, the first enum value, since Run does not set it.
        /// </summary>
        private ClickState _currentState;
        private IStrategyContext _context;
        public void Run(IStrategyContext context)
        {
            _context = context;
            _context.SubscribeForClickEvent(ClickedDailyQuestInMobile,PointName.PhoneDailyQuests);
            _context.SubscribeForClickEvent(ClickedMobileInHud,PointName.HudPhone);
            _context.SubscribeForClickEvent(ClickedCloseInMobile,PointName.PhoneClose);
            _context.SetParticlesEnabled(PointName.HudPhone, true);
        }

        public void Stop()
        {
            _context.UnSubscribeForClickEvent(ClickedDailyQuestInMobile,PointName.PhoneDailyQuests);
            _context.UnSubscribeForClickEvent(ClickedMobileInHud,PointName.HudPhone);
            _context.UnSubscribeForClickEvent(ClickedCloseInMobile,PointName.PhoneClose);
            _context.SetParticlesEnabled(PointName.HudPhone, false);
            _context.SetParticlesEnabled(PointName.PhoneDailyQuests, false);
            // Hides any message left over from the daily quests step.
            DialogueMediator.Hide();
        }
        
        private void ClickedMobileInHud()
        {
            // Reopening the phone after the sequence completes does nothing, because only the
            // first state advances.
            if (_currentState != ClickState.HudMobileClickWait)
                return;
            _currentState = ClickState.DailyClickWait;
            _context.SetParticlesEnabled(PointName.HudPhone, false);
            _context.SetParticlesEnabled(PointName.PhoneDailyQuests, true);
        }
        
        private void ClickedDailyQuestInMobile()
        {
            _currentState = ClickState.CompleteSequence;
            _context.SetParticlesEnabled(PointName.PhoneDailyQuests, false);
            DialogueMediator.ShowMessage(TextDB.GetMessageData(TutorialMessage.DailyQuestOpened).MessageText, false, false);
            // The daily quests handler removes itself so the message shows once; the back button
            // then only hides it.
            _context.UnSubscribeForClickEvent(ClickedDailyQuestInMobile,PointName.PhoneDailyQuests);
            _context.SubscribeForClickEvent(BackInMobileClick, PointName.PhoneBackInDailyQuests);
        }

        private void BackInMobileClick()
        {
            DialogueMediator.Hide();
        }
        
        private void ClickedCloseInMobile()
        {
            DialogueMediator.Hide();
            // Closing in CompleteSequence or HudMobileClickWait only hides the dialogue; closing
            // in DailyClickWait restores the phone glow so the player can try again.
            switch (_currentState)
            {
                case ClickState.CompleteSequence:
                    break;
                case ClickState.DailyClickWait:
                    _currentState = ClickState.HudMobileClickWait;
                    _context.SetParticlesEnabled(PointName.HudPhone, true);
                    _context.SetParticlesEnabled(PointName.PhoneDailyQuests, false);
                    break;
            }
        }

        private enum ClickState
        {
            HudMobileClickWait,
            DailyClickWait,
            CompleteSequence,
        }
    }
}
