/*
 * Asset holding camera placement per teleport target, a Euler rotation and a distance from the
 * character, which CameraManager.SetStartPosition looks up for the current scene.
 */
using System;
using DRARITEC.Patrol.QuestScenarios.Actions;
using UnityEngine;

namespace DRARITEC.Patrol.Data.Definition
{

    [CreateAssetMenu(menuName = "DB/CameraLevelSettings")]
    public class CameraLevelSettings : ScriptableObject
    {

        public CameraSetting[] CameraSettings;

    }


    [Serializable]
    public class CameraSetting
    {
        public Teleport Teleport;

        public Vector3 GlobalConstantRotation;

        public float DistanceFromChar;
    }

}
