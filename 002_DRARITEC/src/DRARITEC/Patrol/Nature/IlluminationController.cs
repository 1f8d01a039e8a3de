/*
 * Drives global lighting from a database of settings keyed by level teleport, weather and light
 * cycle: shader globals, fog and the camera background. Light-cycle and weather changes blend to
 * the matching settings over their tween duration, while a completed teleport applies them
 * instantly. Attic mode applies dedicated settings and detaches from those events until it is
 * switched off. Blends run as coroutines on a lazily created helper object, and each new request
 * stops the one before.
 */
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.SceneManagement;
using System.Collections;
using System.Linq;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.Nature
{
    public class IlluminationController : IDependent
    {
        /// <summary>
        /// The target of the latest transition, used as the starting point of the next blend.
        /// </summary>
        private IlluminationSettings _currentIlluminationSettings;
        private IlluminationCoroutiner _illuminationCoroutiner;

        [Dependency]
        public Camera Camera
        {
            get;
            set;
        }

        [Dependency]
        public ISceneManager SceneManager
        {
            get;
            set;
        }

        [Dependency]
        public IlluminationDB IlluminationDb
        {
            get;
            set;
        }

        [Dependency]
        public NatureController NatureController
        {
            get;
            set;
        }

        /// <summary>
        /// This class is not a component, so a helper object is created on first use to host its
        /// coroutines.
        /// </summary>
        private IlluminationCoroutiner IlluminationCoroutiner
        {
            get
            {
                if (_illuminationCoroutiner == null)
                {
                    GameObject gameObject = new GameObject();
                    _illuminationCoroutiner = gameObject.AddComponent<IlluminationCoroutiner>();
                    _illuminationCoroutiner.name = "IlluminationCoroutiner";
                }
                return _illuminationCoroutiner;
            }
        }

        public void OnInjected()
        {
            SceneManager.OnTeleportComplete += UpdateIlluminationByTeleport;
            NatureController.OnLightCycleChanged += UpdateIllumination;
            NatureController.OnWeatherChanged += UpdateIllumination;
        }

        public void OnDispose()
        {
            SceneManager.OnTeleportComplete -= UpdateIlluminationByTeleport;
            NatureController.OnLightCycleChanged -= UpdateIllumination;
            NatureController.OnWeatherChanged -= UpdateIllumination;
        }

        public void UpdateIlluminationByTeleport(Teleport tp)
        {
            // Fog mode is set to linear before the lookup, so it changes even if no settings are
            // found.
            RenderSettings.fogMode = FogMode.Linear;
            // The first pack whose teleport matches wins; the destination teleport is used rather
            // than the scene manager's current scene.
            IlluminationSettingsPack illuminationSettingsPack = IlluminationDb.Settings.FirstOrDefault((IlluminationSettingsPack x) => x.LevelTeleportID == tp);
            if (illuminationSettingsPack == null)
            {
                Debug.LogError("Can't find settings for " + tp);
                return;
            }
            // Picks the first entry matching both the current weather and the current light cycle;
            // reading these can trigger their lazy computation.
            IlluminationSettings illuminationSettings = illuminationSettingsPack.Settings.FirstOrDefault((IlluminationSettings x) => x.Weather == NatureController.Weather && x.LightCycle == NatureController.LightCycle);
            if (illuminationSettings == null)
            {
                Debug.LogError("Can't find settings");
            }
            else
            {
                // A zero duration applies the settings in the same coroutine step, with no blend.
                SetIllumination(illuminationSettings, 0f);
            }
        }

        private void UpdateIllumination()
        {
            // Same lookup as the teleport path, but keyed by the current scene and blended over
            // the entry's TweenDuration.
            IlluminationSettingsPack illuminationSettingsPack = IlluminationDb.Settings.FirstOrDefault((IlluminationSettingsPack x) => x.LevelTeleportID == SceneManager.CurrentScene);
            if (illuminationSettingsPack == null)
            {
                Debug.LogError("Can't find settings for " + SceneManager.CurrentScene);
                return;
            }
            IlluminationSettings illuminationSettings = illuminationSettingsPack.Settings.FirstOrDefault((IlluminationSettings x) => x.Weather == NatureController.Weather && x.LightCycle == NatureController.LightCycle);
            if (illuminationSettings == null)
            {
                Debug.LogError("Can't find settings");
            }
            else
            {
                SetIllumination(illuminationSettings, illuminationSettings.TweenDuration);
            }
        }

        /// <summary>
        /// True applies the attic settings and stops reacting to teleports, cycles and weather so
        /// they cannot override the attic look.
        /// </summary>
        public void SetAtticIllumination(bool val)
        {
            if (val)
            {
                SetIllumination(IlluminationDb.AtticSettings, IlluminationDb.AtticSettings.TweenDuration);
                SceneManager.OnTeleportComplete -= UpdateIlluminationByTeleport;
                NatureController.OnLightCycleChanged -= UpdateIllumination;
                NatureController.OnWeatherChanged -= UpdateIllumination;
                return;
            }
            // False recomputes lighting for the current scene before resubscribing, so leaving the
            // attic blends back to the matching outdoor settings.
            UpdateIllumination();
            SceneManager.OnTeleportComplete += UpdateIlluminationByTeleport;
            NatureController.OnLightCycleChanged += UpdateIllumination;
            NatureController.OnWeatherChanged += UpdateIllumination;
        }

        public void SetIllumination(IlluminationSettings settings, float duration)
        {
            // Stopping first keeps a single transition running; an interrupted blend leaves the
            // values where it stopped.
            IlluminationCoroutiner.StopAllCoroutines();
            IlluminationCoroutiner.StartCoroutine(IlluminationChanging(settings, duration));
        }

        private IEnumerator IlluminationChanging(IlluminationSettings settings, float duration)
        {
            // The previous target is read before the new one is stored; the blend runs from that
            // target toward the new one.
            IlluminationSettings oldSettings = _currentIlluminationSettings;
            _currentIlluminationSettings = settings;
            float beginTime = Time.time;
            float t = 0f;
            int dayColor = Shader.PropertyToID("_TimeOfDayColor");
            int lightmapOpacity = Shader.PropertyToID("_LM_opacity");
            int nightColorForUnlits = Shader.PropertyToID("_LP_Color");
            int highlightsColor = Shader.PropertyToID("_HighlightsColor");
            int highlightsLightnessAmount = Shader.PropertyToID("_LightnessAmount");
            // The colour-mode keywords switch at the start of the transition and are not blended.
            if (_currentIlluminationSettings.DayColorMultiply == true)
            {
                Shader.EnableKeyword("COLOR_MULTIPLY");
                Shader.DisableKeyword("COLOR_NORMAL");
            }
            else
            {
                Shader.EnableKeyword("COLOR_NORMAL");
                Shader.DisableKeyword("COLOR_MULTIPLY");
            }
            // With a zero duration the loop is skipped and only the final assignments below run.
            if (duration != 0f)
            {
                while (Time.time - beginTime < duration)
                {
                    // The blend fraction is elapsed over total time; for example, 0.5 s into a 2 s
                    // blend gives t = 0.25.
                    t = (Time.time - beginTime) / duration;
                    Shader.SetGlobalColor(dayColor, Color.Lerp(oldSettings.DayColor, _currentIlluminationSettings.DayColor, t));
                    Shader.SetGlobalFloat(lightmapOpacity, Mathf.Lerp(oldSettings.LightmapOpacity, _currentIlluminationSettings.LightmapOpacity, t));
                    Shader.SetGlobalColor(nightColorForUnlits, Color.Lerp(oldSettings.NightColorForUnlits, _currentIlluminationSettings.NightColorForUnlits, t));
                    Shader.SetGlobalColor(highlightsColor, Color.Lerp(oldSettings.HighlightsColor, _currentIlluminationSettings.HighlightsColor, t));
                    Shader.SetGlobalFloat(highlightsLightnessAmount, Mathf.Lerp(oldSettings.HighlightsLightnessAmount, _currentIlluminationSettings.HighlightsLightnessAmount, t));
                    RenderSettings.fogColor = Color.Lerp(oldSettings.FogColor, _currentIlluminationSettings.FogColor, t);
                    RenderSettings.fogStartDistance = Mathf.Lerp(oldSettings.FogStart, _currentIlluminationSettings.FogStart, t);
                    RenderSettings.fogEndDistance = Mathf.Lerp(oldSettings.FogEnd, _currentIlluminationSettings.FogEnd, t);
                    Camera.backgroundColor = Color.Lerp(oldSettings.CameraBackgroundColor, _currentIlluminationSettings.CameraBackgroundColor, t);
                    // Waits one frame per blend step.
                    yield return 0;
                }
            }
            // The loop exits before t reaches 1, so the exact target values are written here.
            Shader.SetGlobalColor(dayColor, _currentIlluminationSettings.DayColor);
            Shader.SetGlobalFloat(lightmapOpacity, _currentIlluminationSettings.LightmapOpacity);
            Shader.SetGlobalColor(nightColorForUnlits, _currentIlluminationSettings.NightColorForUnlits);
            Shader.SetGlobalColor(highlightsColor, _currentIlluminationSettings.HighlightsColor);
            Shader.SetGlobalFloat(highlightsLightnessAmount, _currentIlluminationSettings.HighlightsLightnessAmount);
            RenderSettings.fogColor = _currentIlluminationSettings.FogColor;
            RenderSettings.fogStartDistance = _currentIlluminationSettings.FogStart;
            RenderSettings.fogEndDistance = _currentIlluminationSettings.FogEnd;
            Camera.backgroundColor = _currentIlluminationSettings.CameraBackgroundColor;
        }
    }
}
