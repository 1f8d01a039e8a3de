/*
 * Leads the player through unlocking the park as a chain of highlighted buttons: the unlock start
 * button, then the boost button, then the alert that follows a boost, then the complete-unlock
 * button. Each handler unsubscribes itself and turns off its own particles before subscribing and
 * lighting the next point, so only one step listens at a time. Stop clears every point's
 * particles, every subscription and the tooltip, whichever step was reached.
 */
using DRARITEC.Patrol.Dialogues;
using DRARITEC.Patrol.Tutorial;
using UnityDI;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public class HSParkUnlock : IStrategy
    {
        private IStrategyContext _context;

        [Dependency]
        public TextDB TextDB { get; set; }

        [Dependency]
        public DialogueMediator DialogueMediator { get; set; }



        public void Run(IStrategyContext context)
        {
            _context = context;
            _context.SetParticlesEnabled(PointName.UnlockStartButton, true);
            _context.SubscribeForClickEvent(OnClickedUpgrade,PointName.UnlockStartButton);

        }

        public void Stop()
        {
            _context.SetParticlesEnabled(PointName.UnlockStartButton, false);
            _context.SetParticlesEnabled(PointName.AlertOkButton, false);
            _context.SetParticlesEnabled(PointName.UnlockCompleteButton, false);
            _context.SetParticlesEnabled(PointName.UnlockBoostButton, false);

            _context.UnSubscribeForClickEvent(OnClickedUpgrade,PointName.UnlockStartButton);
            _context.UnSubscribeForClickEvent(OnBoostedButtonClicked, PointName.UnlockBoostButton);
            DialogueMediator.HideTooltip();
            _context.UnSubscribeForClickEvent(OnAnyWarningButtonClicked, PointName.AlertCancelButton);
            _context.UnSubscribeForClickEvent(OnAnyWarningButtonClicked, PointName.AlertOkButton);
            _context.UnSubscribeForClickEvent(OnCompleteUnlockButtonPressed, PointName.UnlockCompleteButton);
        }

        /// <summary>
        /// Removing this handler first keeps repeat clicks on the start button from re-entering the
        /// boost step.
        /// </summary>
        private void OnClickedUpgrade()
        {
            _context.UnSubscribeForClickEvent(OnClickedUpgrade, PointName.UnlockStartButton);
           _context.SetParticlesEnabled(PointName.UnlockStartButton, false);
            _context.SubscribeForClickEvent(OnBoostedButtonClicked, PointName.UnlockBoostButton);
            
            _context.SetParticlesEnabled(PointName.UnlockBoostButton, true);
        }

        private void OnBoostedButtonClicked()
        {
            _context.UnSubscribeForClickEvent( OnBoostedButtonClicked, PointName.UnlockBoostButton);

            
            _context.SetParticlesEnabled(PointName.UnlockBoostButton,false);
            // The boost tooltip stays up until an alert button is clicked or Stop runs.
            DialogueMediator.ShowTooltip(TextDB.GetMessageData(TutorialMessage.ParkUnlockBoost).MessageText);
            // Only the OK button is highlighted, but Cancel is subscribed too, and either one
            // advances the sequence.
            _context.SetParticlesEnabled(PointName.AlertOkButton, true);

            _context.SubscribeForClickEvent(OnAnyWarningButtonClicked, PointName.AlertCancelButton);
            _context.SubscribeForClickEvent(OnAnyWarningButtonClicked, PointName.AlertOkButton);
        }

        /// <summary>
        /// OK and Cancel share this handler, so both are unsubscribed here. Otherwise the other
        /// alert button could run it again later.
        /// </summary>
        private void OnAnyWarningButtonClicked()
        {
            _context.SetParticlesEnabled(PointName.AlertOkButton, false);
            DialogueMediator.HideTooltip();
            _context.UnSubscribeForClickEvent(OnAnyWarningButtonClicked, PointName.AlertCancelButton);
            _context.UnSubscribeForClickEvent(OnAnyWarningButtonClicked, PointName.AlertOkButton);
            
            
            _context.SubscribeForClickEvent(OnCompleteUnlockButtonPressed, PointName.UnlockCompleteButton);
            
            _context.SetParticlesEnabled(PointName.UnlockCompleteButton,true);
        }

        /// <summary>
        /// This is the last step. After it nothing is subscribed or lit, and Stop's removals find
        /// nothing left.
        /// </summary>
        private void OnCompleteUnlockButtonPressed()
        {
            _context.UnSubscribeForClickEvent(OnCompleteUnlockButtonPressed, PointName.UnlockCompleteButton);
            _context.SetParticlesEnabled(PointName.UnlockCompleteButton,false);
        }

    }
}
