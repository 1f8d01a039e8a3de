/*
 * Scene object with an ID and a position that raises Clicked with both and can be made visible or
 * active.
 */
using System;
using UnityEngine;

namespace DRARITEC.Patrol.InteractiveObject
{
    public interface IInteractiveObject
    {
        event Action<InteractiveObjectID, Vector3> Clicked;

        InteractiveObjectID ID { get; }
        Vector3 Position { get; }

        void SetIsVisible(bool isVisible);
        void SetIsActive(bool isActive);

    }
}
