/*
 * Keeps audio in line with the saved sound and music switches and changes location music around
 * teleports. After injection, OnInjected subscribes to the scene manager's teleport events and
 * caches the game state. It also applies the stored volumes to MasterAudio and the video camera;
 * OnDispose removes both subscriptions. When a teleport starts, every playlist and ambient loop is
 * stopped. When it completes, the volumes are reapplied and the destination's playlist and ambient
 * sound are started. The two toggle methods flip flags in the cached state and apply them at once.
 */
using UnityDI;
using DRARITEC.Patrol;
using DRARITEC.Patrol.Data.State;
using DarkTonic.MasterAudio;
using UnityEngine;
using DRARITEC.Patrol.SceneManagement;
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.Video;

namespace DRARITEC.Audio
{
    public class MusicController : IDependent
    {
        [Dependency]
        public ISceneManager SceneManager { get; private set; }

        [Dependency]
        public Camera Camera { get; private set; }

        [Dependency]
        public ISaveController SaveController { get; set; }
        
        [Dependency]
        public VideoCamera VideoCamera { get; set; }

        /// <summary>
        /// Captured once in OnInjected. Every volume decision and both toggles read or write this
        /// object.
        /// </summary>
        private GameState _gs;

        /// <summary>
        /// SceneManager, SaveController and VideoCamera must already be set when this runs, since
        /// all three are dereferenced unconditionally.
        /// </summary>
        public void OnInjected()
        {
            SceneManager.OnTeleportComplete += UpdateMusic;
            SceneManager.OnTeleportStarted += StopAllMusic;
            
            
            _gs = SaveController.GameState;

            // Volumes are written to MasterAudio only when an instance exists; the video camera's
            // volume is set either way.
            if (MasterAudio.Instance != null)
            {
                // Each switch maps to full or zero volume, with no levels in between.
                MasterAudio.MasterVolumeLevel = _gs.IsSoundEnabled ? 1 : 0;
                MasterAudio.PlaylistMasterVolume = _gs.IsMusicEnabled ? 1 : 0;
            }

            VideoCamera.SetAudioVolume(_gs.IsSoundEnabled ? 1 : 0);
        }

        public void OnDispose()
        {
            SceneManager.OnTeleportComplete -= UpdateMusic;
            SceneManager.OnTeleportStarted -= StopAllMusic;
        }

        public void SwitchSoundsEnabled()
        {
            // Only the sound switch drives master and video volume; the playlist volume belongs to
            // the music switch.
            _gs.IsSoundEnabled = !_gs.IsSoundEnabled;
            if (MasterAudio.Instance != null)
            {
                MasterAudio.MasterVolumeLevel = _gs.IsSoundEnabled ? 1 : 0;
            }

            VideoCamera.SetAudioVolume(_gs.IsSoundEnabled ? 1 : 0);

        }

        public void SwitchMusicEnabled()
        {
            _gs.IsMusicEnabled = !_gs.IsMusicEnabled;
            if (MasterAudio.Instance != null)
                MasterAudio.PlaylistMasterVolume = _gs.IsMusicEnabled ? 1 : 0;
        }

        /// <summary>
        /// Reapplying volumes on every teleport completion keeps the player's switches in effect
        /// after a location change.
        /// </summary>
        private void UpdateMusic(Teleport teleport)
        {
            if (MasterAudio.Instance != null)
            {
                MasterAudio.MasterVolumeLevel = _gs.IsSoundEnabled ? 1 : 0;
                MasterAudio.PlaylistMasterVolume = _gs.IsMusicEnabled ? 1 : 0;
            }
            
            VideoCamera.SetAudioVolume(_gs.IsSoundEnabled ? 1 : 0);

            // Without a camera no playlist or ambient loop starts. Forest and bus stop share the
            // forest audio, and the attic has a playlist only. Any other teleport gets volumes
            // alone.
            if (Camera != null)
            {
                if(teleport == Teleport.TELEPORT_CITY)
                {
                    MasterAudio.StartPlaylist("City");
                    Sound.Cars.Play(Camera.transform);
                }
                else if(teleport == Teleport.TELEPORT_FOREST || teleport == Teleport.TELEPORT_BUSSTOP)
                {
                    Sound.Forest.Play(Camera.transform);
                    MasterAudio.StartPlaylist("Forest");
                }
                else if(teleport == Teleport.TELEPORT_PARK)
                {
                    Sound.Park.Play(Camera.transform);
                    MasterAudio.StartPlaylist("Park");
                }
                else if(teleport == Teleport.TELEPORT_ATTIC)
                {
                    MasterAudio.StartPlaylist("Attic");
                }
            }
        }

        /// <summary>
        /// Runs when a teleport starts, so the old location's audio is silent before UpdateMusic
        /// starts the new one. The teleport argument is not read.
        /// </summary>
        private void StopAllMusic(Teleport teleport)
        {
            MasterAudio.StopAllPlaylists();
            Sound.Cars.Stop();
            Sound.Forest.Stop();
            Sound.Park.Stop();
        }
    }
}
