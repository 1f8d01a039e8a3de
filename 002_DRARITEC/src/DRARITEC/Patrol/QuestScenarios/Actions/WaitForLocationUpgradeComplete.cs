/*
 * Scenario action that finishes when a given location upgrade has reached at least
 * LocationUpgradeLevel. If the current level already meets it, the action finishes on entry.
 * Otherwise it listens to LocationUpgradeComplete and reads the level again for each completion of
 * the same upgrade id. Example: a target of 2 with a current level of 1 waits, and the completion
 * that raises the level to 2 finishes.
 */
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.QuestScenarios.Editor;
using HutongGames.PlayMaker;
using UnityDI;

namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    public sealed class WaitForLocationUpgradeComplete : ScenarioBaseAction
    {
        
        public LocationUpgradeID LocationUpgradeID;
        public int LocationUpgradeLevel;

        [Dependency]
        public LocationUpgradesModel LocationUpgradesModel { private get; set; }

        public override void OnDerivedEnter()
        {
            var containsInUpgradeCompletedList = LocationUpgradesModel.GetLocationUpgradeCurrentLevel(LocationUpgradeID) >= LocationUpgradeLevel;
            if (containsInUpgradeCompletedList)
            {
                Finish();
            }
            else
            {
                LocationUpgradesModel.LocationUpgradeComplete += OnLocationUpgradeComplete;
            }
        }

        private void OnLocationUpgradeComplete(LocationUpgradeID id)
        {
            if (id == LocationUpgradeID && LocationUpgradesModel.GetLocationUpgradeCurrentLevel(id) >= LocationUpgradeLevel)
            {
                LocationUpgradesModel.LocationUpgradeComplete -= OnLocationUpgradeComplete;
                Finish();
            }
        }

        public override void OnDerivedExit()
        {
            // Covers leaving the state before the target level is reached; removing a handler that
            // was never added does nothing in C#.
            LocationUpgradesModel.LocationUpgradeComplete -= OnLocationUpgradeComplete;
        }

    }

}
