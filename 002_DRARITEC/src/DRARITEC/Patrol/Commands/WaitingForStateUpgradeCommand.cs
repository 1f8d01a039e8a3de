/*
 * Completes once a location upgrade reaches a requested state. Execute reads the current state and
 * raises Done at once if it already matches. Otherwise it subscribes to the model event tied to
 * the requested state. When that event reports the same upgrade ID, the handler unsubscribes
 * through Undo and raises Done.
 */
using System;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using UnityDI;
using UnityDI.SceneObjectBinding;

namespace DRARITEC.Patrol.Commands
{
    public class WaitingForStateUpgradeCommand : ICommand
    {
        [Dependency]
        public LocationUpgradesModel LocationUpgradesModel { get; private set; }

        private readonly LocationUpgradeID _locationUpgradeId;

        private LocationUpgradeState _locationUpgradeState;

        public event Action Done = () => { };

        public WaitingForStateUpgradeCommand(LocationUpgradeID locationUpgradeId, LocationUpgradeState locationUpgradeState)
        {
            SceneObject.Builder.BuildUp(this);
            _locationUpgradeId = locationUpgradeId;
            _locationUpgradeState = locationUpgradeState;
        }

        public void Execute()
        {
            if (LocationUpgradesModel.GetLocationUpgradeState(_locationUpgradeId) == _locationUpgradeState)
            {
                Done();
                return;
            }
            
            // InProgress waits on LocationUpgradeStarted, Finished waits on
            // LocationUpgradeFinished, and both Complete and Ready wait on
            // LocationUpgradeComplete. Any other state adds no subscription, so Done fires only if
            // the initial check matched.
            switch (_locationUpgradeState)
            {
                case LocationUpgradeState.InProgress:
                    LocationUpgradesModel.LocationUpgradeStarted += OnChangeLocationUpgradeState;
                    break;
                case LocationUpgradeState.Finished:
                    LocationUpgradesModel.LocationUpgradeFinished += OnChangeLocationUpgradeState;
                    break;
                case LocationUpgradeState.Complete:
                    LocationUpgradesModel.LocationUpgradeComplete += OnChangeLocationUpgradeState;
                    break;
                case LocationUpgradeState.Ready:
                    LocationUpgradesModel.LocationUpgradeComplete += OnChangeLocationUpgradeState;
                    break;
                default:
                    break;
            }
        }

        public void Undo()
        {
            // Undo switches on the same stored state as Execute, so it removes exactly the
            // subscription that Execute added. The two switches must stay in step when a state is
            // added.
            switch (_locationUpgradeState)
            {
                case LocationUpgradeState.InProgress:
                    LocationUpgradesModel.LocationUpgradeStarted -= OnChangeLocationUpgradeState;
                    break;
                case LocationUpgradeState.Finished:
                    LocationUpgradesModel.LocationUpgradeFinished -= OnChangeLocationUpgradeState;
                    break;
                case LocationUpgradeState.Complete:
                    LocationUpgradesModel.LocationUpgradeComplete -= OnChangeLocationUpgradeState;
                    break;
                case LocationUpgradeState.Ready:
                    LocationUpgradesModel.LocationUpgradeComplete -= OnChangeLocationUpgradeState;
                    break;
                default:
                    break;
            }
        }

        private void OnChangeLocationUpgradeState(LocationUpgradeID locationUpgradeId)
        {
            // The events carry an upgrade ID and can fire for other upgrades, so only a matching
            // ID completes the command. The state itself is not read again here.
            if (locationUpgradeId == _locationUpgradeId)
            {
                Undo();
                Done();
            }
        }
    }
}
