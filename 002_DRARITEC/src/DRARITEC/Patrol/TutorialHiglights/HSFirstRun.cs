/*
 * Shows the first-run tooltip and a hand prompt on the UI camera, then dismisses both once the
 * player has kept moving for an unbroken timer delay. OnMove schedules CaseOfRun once per stretch
 * of movement and OnStop cancels it. When CaseOfRun fires, it clears the prompt and detaches the
 * movement handlers.
 */
using DRARITEC.Patrol.Dialogues;
using DRARITEC.Patrol.Interactivity.Character;
using DRARITEC.Patrol.System;
using DRARITEC.Patrol.Tutorial;
using DRARITEC.Patrol.TimeManagement;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public class HSFirstRun : IStrategy
    {
        private GameObject _instancedHand;
        /// <summary>
        /// True while CaseOfRun is scheduled, so repeated PlayerMoved events do not reschedule the
        /// timer.
        /// </summary>
        private bool _timered;

        [Dependency] 
        public PrefabsProvider PrefabsProvider { get; set; }
        
        [Dependency("UICamera")] 
        public Camera Camera { get; set; }

        [Dependency] 
        public CharacterControl CharacterControl { get; set; }

        [Dependency] 
        public IRuntimeTimer RuntimeTimer { get; set; }

        [Dependency] 
        public DialogueMediator DialogueMediator { get; set; }

        [Dependency] 
        public TextDB TMessagesDb { get; set; }

        public void Run(IStrategyContext context)
        {
            DialogueMediator.ShowTooltip(TMessagesDb.GetMessageData(TutorialMessage.FirstRun).MessageText);
            // If creating the hand throws, the exception is swallowed and _instancedHand stays
            // null, which is why both cleanup paths check it before destroying.
            try {
                _instancedHand = NGUITools.AddChild(Camera.gameObject,  PrefabsProvider.TutorialScreenHand.Value);   
            } catch  { }
            CharacterControl.PlayerMoved+=OnMove;
            CharacterControl.PlayerStopped+=OnStop;

        }

        /// <summary>
        /// Removes the hand and tooltip, detaches the movement handlers and cancels any pending
        /// timer, so nothing is left running if Stop comes before CaseOfRun.
        /// </summary>
        public void Stop()
        {
            RuntimeTimer.Cancel(CaseOfRun);
            _timered = false;
            CharacterControl.PlayerMoved -= OnMove;
            CharacterControl.PlayerStopped -= OnStop;
            DialogueMediator.HideTooltip();
            if (_instancedHand!=null)
            {
                Object.Destroy(_instancedHand);
            }
            
            
        }

        private void OnMove()
        {
            if (!_timered)
            {
                // Example: the player moves, then stops after 1.5 of the 2f delay, and the timer
                // is cancelled. The next move starts a fresh 2f delay, so only unbroken movement
                // completes the step.
                RuntimeTimer.Invoke(CaseOfRun, 2f);
                _timered = true;
            }

        }

        private void OnStop()
        {
            RuntimeTimer.Cancel(CaseOfRun);
            _timered = false;
        }

        private void CaseOfRun()
        {
            DialogueMediator.HideTooltip();
            
            CharacterControl.PlayerMoved -= OnMove;
            CharacterControl.PlayerStopped -= OnStop;
            if (_instancedHand!=null)
            {
                Object.Destroy(_instancedHand);
            }
        }
    }
}
