/*
 * Registers a scene-placed spawn point with the collectables manager once its configured unlock is
 * complete. Start subscribes to unlock completion and also checks at once, so a point whose unlock
 * finished earlier still registers. OnDestroy unsubscribes and unregisters. In the editor it draws
 * a sphere coloured by collectable type.
 */
using UnityEngine;
using UnityDI;
using UnityDI.SceneObjectBinding;

using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;

namespace DRARITEC.Patrol.Collectables
{
    public class CollectableSpawnPoint : SceneObject
    {
        [Dependency]
        public CollectablesManager CollectablesManager { private get; set; }

        [Dependency]
        public UnlocksModel UnlocksModel { private get; set; }

        [SerializeField]
        private CollectableType _collectableType;

        [SerializeField]
        private UnlockID _unlockID;

        [SerializeField]
        private Location _location;

        public CollectableType CollectableType { get { return _collectableType; } }
        public UnlockID UnlockID { get { return _unlockID; } }
        public Location Location { get { return _location; } }

        private void Start()
        {
            UnlocksModel.UnlockComplete += UpdateSpawnPointRegistration;
            UpdateSpawnPointRegistration(_unlockID);
        }

        private void OnDestroy()
        {
            UnlocksModel.UnlockComplete -= UpdateSpawnPointRegistration;

            // This runs even if the point was never registered.
            CollectablesManager.Unregister(this);
        }

        private void UpdateSpawnPointRegistration(UnlockID unlockID)
        {
            // The event's argument is ignored, so every completed unlock re-checks this point's
            // own unlock.
            if (UnlocksModel.GetUnlockState(_unlockID) == UnlockState.Complete)
            {
                CollectablesManager.Register(this);
            }
        }

        private void OnDrawGizmos()
        {
            // Types without a case keep the last Gizmos colour.
            switch (_collectableType)
            {
                case CollectableType.Familiar:
                    Gizmos.color = Color.yellow;
                    break;
                case CollectableType.Plant:
                    Gizmos.color = Color.green;
                    break;
            }

            Gizmos.DrawSphere(transform.position, 0.2f);
        }
    }
}
