/*
 * Unity asset for lighting setups: one IlluminationSettingsPack per level teleport, each holding
 * several IlluminationSettings, plus a separate setting for the attic. Each setting bundles a
 * tween duration, a light cycle and weather value, day and highlight colours, fog colour and
 * range, camera background colour and a sample button.
 */
using UnityEngine;
using DRARITEC.Patrol.Nature;
using DRARITEC.Patrol.QuestScenarios.Actions;

namespace DRARITEC.Patrol.Data.Definition {
    [CreateAssetMenu(menuName = "DB/IlluminationDB")]
    public class IlluminationDB : ScriptableObject {
        public IlluminationSettingsPack[] Settings;
        public IlluminationSettings AtticSettings;
    }

    [global::System.Serializable]
    public class IlluminationSettingsPack {
        public Teleport LevelTeleportID;
        public IlluminationSettings[] Settings;
    }

    [global::System.Serializable]
    public class IlluminationSettings {
        //------PARAMETERS--------
        public float TweenDuration;
        public LightCycle LightCycle;
        public Weather Weather;

        // Day environment
        public Color DayColor = Color.white;
        public bool DayColorMultiply = true;
        /// <summary>
        /// The inspector limits this to -1..1, and it starts at -1.
        /// </summary>
        [Range(-1, 1)] public float LightmapOpacity = -1;
        public Color NightColorForUnlits = Color.white;

        // Highlights
        public Color HighlightsColor = Color.white;
        public float HighlightsLightnessAmount;

        // Fog
        public Color FogColor = Color.white;
        public float FogStart = 28.4f;
        public float FogEnd = 97.8f;

        // Camera
        public Color CameraBackgroundColor = Color.white;

        // Sample object
        public IlluminationSampleButton Button;
    }
}
