/*
 * Keeps a rain particle emitter and the rain sound in step with the weather, and follows the
 * character each frame. It refreshes on every weather change and at each teleport start, where the
 * attic destination forces rain off.
 */
using DRARITEC.Audio;
using DRARITEC.Patrol.Interactivity.Character;
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.SceneManagement;
using DRARITEC.Unity.Extensions;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using DRARITEC.Patrol.QuestScenarios;

namespace DRARITEC.Patrol.Nature
{
    public class RainController : SceneObject
    {
        private ParticleSystem.EmissionModule _emissionRain;
        private float rainLevel;

        [Dependency]
        public CharacterControl CharacterControl
        {
            private get;
            set;
        }

        [Dependency]
        public NatureController NatureController
        {
            private get;
            set;
        }

        [Dependency]
        public ISceneManager SceneManager
        {
            get;
            private set;
        }

        public override void Awake()
        {
            base.Awake();
            // Unity's emission module forwards property writes to the particle system, so the
            // cached copy can switch emission.
            _emissionRain = GetComponent<ParticleSystem>().emission;
            UpdateWeather();
            NatureController.OnWeatherChanged += UpdateWeather;
            SceneManager.OnTeleportStarted += UpdateWeather;
            // The emitter's starting height becomes a fixed offset above the character; for
            // example, y 10 with the character at y 2 gives 12.
            rainLevel = base.transform.position.y;
        }

        public void OnDestroy()
        {
            NatureController.OnWeatherChanged -= UpdateWeather;
            SceneManager.OnTeleportStarted -= UpdateWeather;
        }

        public void Update()
        {
            Vector3 charWorldPosition = CharacterControl.CharWorldPosition;
            transform.SetWorldX(charWorldPosition.x);
            transform.SetWorldY(charWorldPosition.y + rainLevel);
            transform.SetWorldZ(charWorldPosition.z);
        }

        private void UpdateWeather(Teleport teleport)
        {
            // Runs at teleport start with the destination, so rain stops before arriving in the
            // attic whatever the weather.
            if (NatureController.Weather == Weather.Rain && teleport != Teleport.TELEPORT_ATTIC)
            {
                Sound.Rain.Play();
                _emissionRain.enabled = true;
            }
            else
            {
                _emissionRain.enabled = false;
                Sound.Rain.Stop();
            }
        }

        private void UpdateWeather()
        {
            if (NatureController.Weather == Weather.Rain)
            {
                Sound.Rain.Play();
                _emissionRain.enabled = true;
            }
            else
            {
                _emissionRain.enabled = false;
                Sound.Rain.Stop();
            }
        }
    }
}
