/*
 * Editor-created asset holding per-level camera stats and a rare chance value.
 */
using System.Linq;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.InteractiveObject;
using UnityEngine;

namespace DRARITEC.Patrol.Data.Definition
{
    [CreateAssetMenu(menuName = "DB/Tools")]
    public class ToolsDB : ScriptableObject
    {
        public CameraStats[] CameraStats;
        public int PhotoCameraRareChance;
        
        public CameraStats GetCameraStats(int cameraLevel)
        {
            // Returns the first entry with the given level; no match makes First throw
            // InvalidOperationException.
            return CameraStats.First(x => x.CameraLevel == cameraLevel);
        }
    }
}
