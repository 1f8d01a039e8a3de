/*
 * A persistent component that saves the game around Unity's application lifecycle callbacks and
 * rebroadcasts them as events. Saving happens on every pause change, on focus loss and on quit,
 * each only once the save controller reports a loaded game. Quit then disposes the statistics
 * service.
 */
using System;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Statistics;
using UnityDI;
using UnityEngine;
using UnityDI.SceneObjectBinding;

namespace DRARITEC.Patrol
{
    public sealed class AppListener : SceneObject
    {
        [Dependency]
        public ISaveController SaveController { get; set; }

        [Dependency]
        public StatisticsService StatisticsService { get; set; }

        /// <summary>
        /// The backing delegates start as empty lambdas, so they can be invoked without a null
        /// check even when there are no subscribers.
        /// </summary>
        private Action<bool> _OnApplicationPauseEvent = x => { };

        public event Action<bool> OnApplicationPauseEvent
        {
            add { _OnApplicationPauseEvent += value; }
            remove { _OnApplicationPauseEvent -= value; }
        }

        private Action<bool> _OnApplicationFocusEvent = x => { };

        public event Action<bool> OnApplicationFocusEvent
        {
            add { _OnApplicationFocusEvent += value; }
            remove { _OnApplicationFocusEvent -= value; }
        }

        private Action _OnApplicationUpdate = () => { };

        public event Action OnApplicationUpdate
        {
            add { _OnApplicationUpdate += value; }
            remove { _OnApplicationUpdate -= value; }
        }

        public void OnApplicationPause(bool toPauseOn)
        {
            if (SaveController.IsLoaded)
            {
                // Saves before raising the event, for both pausing and resuming.
                SaveController.SaveGame();
            }

            _OnApplicationPauseEvent(toPauseOn);
        }

        public void OnApplicationFocus(bool isFocused)
        {
            if (!isFocused && SaveController.IsLoaded)
            {
                SaveController.SaveGame();
            }

            _OnApplicationFocusEvent(isFocused);
        }

        public void OnApplicationQuit()
        {
            if (SaveController.IsLoaded)
            {
                SaveController.SaveGame();
            }
            StatisticsService.OnDispose();
        }

        public void Update()
        {
            // Forwards this object's per-frame Update to subscribers of OnApplicationUpdate.
            _OnApplicationUpdate();
        }
    }
}
