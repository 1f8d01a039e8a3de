/*
 * Moves the player to one of six locations from a scenario state. It can optionally play a
 * teleport video first. OnDerivedEnter maps the inspector enum to a Teleport value. Without video
 * it starts the scene load at once; with video it plays a sound, blocks GUI input and starts the
 * load only when VideoFinished fires. LoadManagerOnOnLoadFinished finishes the state on
 * OnTeleportComplete. OnDerivedExit removes both handlers and restores input, so leaving the state
 * early leaves nothing subscribed.
 */
using System;
using DRARITEC.Audio;
using DRARITEC.Patrol.SceneManagement;
using DRARITEC.Patrol.UI;
using DRARITEC.Patrol.Video;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    public class LoadLocationScenarioAction : ScenarioBaseAction
    {
        public enum SceneToLoad
        {
            Attic,
            Park,
            BussStop,
            School,
            City,
            Forest
        }
        public SceneToLoad LoadScene;
        public bool ShowVideo;
        /// <summary>
        /// Set in OnDerivedEnter and read later by OnVideoEnd, because on the video path the load
        /// starts only after the video ends.
        /// </summary>
        private Teleport _tp;

        [Dependency]
        public ISceneManager SceneManager { private get; set; }

        [Dependency]
        public VideoCamera VideoCamera { private get; set; }

        [Dependency]
        public Camera Camera { private get; set; }

        [Dependency]
        public IGuiRoot IGuiRoot { get; set; }


        /// <summary>
        /// Both paths load the target at the "StartPoint" spawn and finish once the teleport completes.
        /// </summary>
        public override void OnDerivedEnter()
        {
            // Enum values outside the six names, such as an int cast, throw
            // ArgumentOutOfRangeException before any sound, video or load starts.
            switch (LoadScene)
            {
                case SceneToLoad.Attic:
                    _tp = Teleport.TELEPORT_ATTIC;
                    break;
                case SceneToLoad.Park:
                    _tp = Teleport.TELEPORT_PARK;
                    break;
                case SceneToLoad.BussStop:
                    _tp = Teleport.TELEPORT_BUSSTOP;
                    break;
                case SceneToLoad.School:
                    _tp = Teleport.TELEPORT_SCHOOL;
                    break;
                case SceneToLoad.City:
                    _tp = Teleport.TELEPORT_CITY;
                    break;
                case SceneToLoad.Forest:
                    _tp = Teleport.TELEPORT_FOREST;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Input stays disabled from here until OnVideoEnd or OnDerivedExit turns it back on.
            if (ShowVideo)
            {
                Sound.Teleporting.Play(Camera.transform);

                VideoCamera.VideoFinished += OnVideoEnd;
                VideoCamera.PlayVideoByName("Teleport.mp4", false);

                IGuiRoot.IsInputEnabled = false;
            }
            else
            {
                SceneManager.OnTeleportComplete += LoadManagerOnOnLoadFinished;
                SceneManager.LoadScene(_tp, "StartPoint");
            }
        }

        /// <summary>
        /// Unsubscribes before loading, so a second VideoFinished event cannot start a second load.
        /// </summary>
        private void OnVideoEnd()
        {
            IGuiRoot.IsInputEnabled = true;

            VideoCamera.VideoFinished -= OnVideoEnd;
            SceneManager.OnTeleportComplete += LoadManagerOnOnLoadFinished;
            SceneManager.LoadScene(_tp, "StartPoint");
        }

        /// <summary>
        /// Removes both handlers before Finish, so later teleports or videos do not reach this
        /// action again.
        /// </summary>
        private void LoadManagerOnOnLoadFinished(Teleport tp)
        {
            SceneManager.OnTeleportComplete -= LoadManagerOnOnLoadFinished;
            VideoCamera.VideoFinished -= OnVideoEnd;

            Finish();
        }

        /// <summary>
        /// Input is restored only on the video path, because the direct path never disables it.
        /// </summary>
        public override void OnDerivedExit()
        {
            SceneManager.OnTeleportComplete -= LoadManagerOnOnLoadFinished;
            VideoCamera.VideoFinished -= OnVideoEnd;
            if (ShowVideo)
            {
                IGuiRoot.IsInputEnabled = true;
            }
        }
    }
}
