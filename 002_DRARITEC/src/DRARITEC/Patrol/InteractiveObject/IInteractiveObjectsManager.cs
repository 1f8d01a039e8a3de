/*
 * Registry of interactive objects and teleporters addressed by InteractiveObjectID. Each Register
 * call has a matching Unregister. Visibility can be set and checked, activity can be checked, and
 * click handlers are subscribed per ID. ForceClick can ignore distance.
 * GetNpcPositionOrTeleportIfExists returns a bool and writes any found position into its ref
 * argument.
 */
using System;
using UnityEngine;

namespace DRARITEC.Patrol.InteractiveObject
{
    public interface IInteractiveObjectsManager
    {
        event Action OnRegisteredNpcChanged;

        void DEBUG_ShowAll();
        void RegisterInteractiveObject(IInteractiveObject interactiveObject);
        void RegisterTeleport(PlayerTeleporter teleport);
        void UnregisterInteractiveObject(IInteractiveObject interactiveObject);
        void UnregisterTeleporter(PlayerTeleporter teleport);
        void SetIsVisible(InteractiveObjectID id, bool isVisible);
        bool CheckIfVisible(InteractiveObjectID id);
        bool CheckIfActive(InteractiveObjectID id);
        void SubscribeClickListener(InteractiveObjectID id, Action handler);
        void UnsubscribeClickListener(InteractiveObjectID id, Action handler);
        bool GetNpcPositionOrTeleportIfExists(InteractiveObjectID id, ref Vector3 position);
        void ForceClick(InteractiveObjectID id, bool ignoreDistance);
    }
}
