/*
 * Loads and saves the whole GameState as one JSON string in PlayerPrefs under a single key.
 * Loading runs from OnInjected: the stored JSON is parsed, passed through GameStateActualizer and
 * deserialized, and a missing key or any failure yields a fresh profile seeded with starting
 * currencies. After LoadStateFromServer writes a server state, SaveGame stops writing so that
 * stored copy stays in place.
 */
using System;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Helpers;
using JetBrains.Annotations;
using Newtonsoft.Json.Linq;
using UnityDI;
using UnityEngine;


namespace DRARITEC.Patrol.Data.State
{
    public class SaveController : IDependent, ISaveController
    {
        private const string GameStatePrefsKey = "GameState";
        
        /// <summary>
        /// Set by LoadStateFromServer and never cleared here; while true SaveGame does nothing.
        /// </summary>
        private bool _serverLoad;
        
        [Dependency, UsedImplicitly]
        public ProjectSettingsDB ProjectSettingsDb { get; set; }

        public bool IsLoaded { get; private set; }
        
        /// <summary>
        /// Starts with an empty handler so Invoke never meets a null delegate; listeners run before
        /// serialization and can still update the state.
        /// </summary>
        public event Action OnSavePreparing = () => { };

        private GameState _gameState;

        public GameState GameState { get { return _gameState; } }

        public void OnInjected ()
        {
            LoadGameState ();
        }

        public void SaveGame ()
        {
            if (_gameState == null)
                return;
            try
            {
                if (_serverLoad) return; 
                
                OnSavePreparing.Invoke();
                
                var stringJson = JsonUtils.GetJsonString(_gameState);
                PlayerPrefs.SetString(GameStatePrefsKey, stringJson);
                PlayerPrefs.Save();
            }
            catch (Exception)
            {
                Debug.LogError("Error while saving");
            }
        }
        
        private void LoadGameState()
        {
            if (PlayerPrefs.HasKey(GameStatePrefsKey))
            {
                var gameStateActualizer = new GameStateActualizer();
                var stringJson = PlayerPrefs.GetString(GameStatePrefsKey);

                try
                {
                    // Runs the parsed JSON through GameStateActualizer before deserializing it
                    // into GameState.
                    var jObject = gameStateActualizer.ActualizeJson(JObject.Parse(stringJson));
                    _gameState = JsonUtils.GetObjectFromJson<GameState>(jObject.ToString());
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    Debug.LogWarning("USING FRESH PROFILE");
                }
            }

            // Covers both a missing key and a failed parse; the start amounts from
            // ProjectSettingsDb are added on top of whatever a new GameState holds.
            if (_gameState == null)
            {
                _gameState = new GameState();
                _gameState.CurrencyState.CurrencySoft += ProjectSettingsDb.StartSoftCurrencyAmount;
                _gameState.CurrencyState.CurrencyHard += ProjectSettingsDb.StartHardCurrencyAmount;
            }

            // Set even when a fresh profile was built.
            IsLoaded = true;
        }
        
        /// <summary>
        /// Removes only the stored copy; the in-memory GameState is kept, so a later SaveGame
        /// writes it back unless a server load has happened.
        /// </summary>
        public void WipeData()
        {
            PlayerPrefs.DeleteKey(GameStatePrefsKey);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Writes the given state to PlayerPrefs without replacing the in-memory GameState; the
        /// flag is raised first, so SaveGame stays blocked even if serialization fails.
        /// </summary>
        public void LoadStateFromServer(GameState state)
        {
            try
            {
                _serverLoad = true;
                
                var stringJson = JsonUtils.GetJsonString(state);
                PlayerPrefs.SetString(GameStatePrefsKey, stringJson);
                PlayerPrefs.Save();
            }
            catch (Exception)
            {
                Debug.LogError("Error while saving");
            }
        }
    }
}
