/*
 * Pushes one location upgrade to its maximum through
 * LocationUpgradesModel.ForceMaximizeLocationUpgrade and raises Done immediately; Undo does
 * nothing.
 */
using System;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using UnityDI;
using UnityDI.SceneObjectBinding;

namespace DRARITEC.Patrol.Commands
{
    public class SetUpgradeAsCompleteCommand : ICommand
    {
        private readonly LocationUpgradeID _locationUpgradeId;

        public event Action Done = () => { };

        [Dependency]
        public LocationUpgradesModel LocationUpgradesModel { get; set; }

        /// <summary>
        /// Does not call BuildUp, so LocationUpgradesModel must be injected by whoever builds the
        /// command, as CommandsFactory does.
        /// </summary>
        public SetUpgradeAsCompleteCommand(LocationUpgradeID locationUpgradeId)
        {
            _locationUpgradeId = locationUpgradeId;
        }

        public void Execute()
        {
            LocationUpgradesModel.ForceMaximizeLocationUpgrade(_locationUpgradeId);
            Done();
        }

        public void Undo()
        {
        }
    }
}
