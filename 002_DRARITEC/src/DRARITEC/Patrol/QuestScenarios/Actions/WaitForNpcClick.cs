/*
 * Scenario action that finishes on the first click of InteractiveObjectID. The listener is added
 * on entry and removed either by that click or by OnDerivedExit if the state is left first.
 */
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.QuestScenarios.Editor;
using HutongGames.PlayMaker;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    public sealed class WaitForNpcClick : ScenarioBaseAction
    {
        [FilteredEnum]
        public InteractiveObjectID InteractiveObjectID;

        [Dependency]
        public IInteractiveObjectsManager InteractiveObjectsManager { private get; set; }

        public override void OnDerivedEnter()
        {
            InteractiveObjectsManager.SubscribeClickListener(InteractiveObjectID, OnPersonClick);
        }

        private void OnPersonClick()
        {
            // Unsubscribing before Finish keeps a second click from finishing the action again.
            InteractiveObjectsManager.UnsubscribeClickListener(InteractiveObjectID, OnPersonClick);
            Finish();
        }

        public override void OnDerivedExit()
        {
            InteractiveObjectsManager.UnsubscribeClickListener(InteractiveObjectID, OnPersonClick);
        }

    }
}
