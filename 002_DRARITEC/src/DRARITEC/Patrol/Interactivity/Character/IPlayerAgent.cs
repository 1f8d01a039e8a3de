/*
 * Declares the player character's contract: movement commands, three events with no arguments, a
 * world position and a camera Y rotation.
 */
using System;
using UnityEngine;

namespace DRARITEC.Patrol.Interactivity.Character
{
    public interface IPlayerAgent
    {
        event Action Moved;
        event Action Stopped;
        event Action CutPlantProgressComplete;

        void Move(bool move);

        void MoveDirection(Vector2 dir);

        /// <summary>
        /// This property has a setter, so callers can move the agent directly as well as read its
        /// position.
        /// </summary>
        Vector3 CurrentWorldPosition { get; set; }

        float CameraYRotation { get; }

        void ShowCutPlantProgress();
    }
}
