/*
 * Switches between game locations in asynchronous steps tied together by one-shot callbacks.
 * LoadScene saves, records the target and the spawn point, sets the busy flag and starts a fade.
 * When the fade ends, CallbackAfterFadeComplete saves again, clears the link cache, resolves the
 * Unity scene name and loads it in Single mode. When Unity reports the load, CompleteLoad unloads
 * unused assets and FinishSceneSwitch clears the flag, raises OnTeleportComplete and hides the
 * fade. _isInLoadProcess stays set for the whole chain, so any request made meanwhile is dropped.
 */
namespace DRARITEC.Patrol.SceneManagement
{
    using global::System;
    using global::System.Collections.Generic;
    using Data.Models;
    using Data.RuntimeCache;
    using Data.State;
    using Customization;
    using QuestScenarios.Actions;
    using UI;
    using UnityDI;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    public class SceneManager : IDependent, ISceneManager {
        [Dependency]
        public ISaveController SaveController { get; set; }

        [Dependency]
        public FaderMediator FaderMediator { get; set; }

        [Dependency]
        public PlayerModel PlayerModel { get; set; }

        [Dependency]
        public IAtticMediator AtticMediator { get; set; }

        [Dependency]
        public AtticModel AtticModel { get; set; }

        [Dependency]
        public PlayerSpawnModel PlayerSpawnModel { get; set; }

        [Dependency]
        public DRARITEC.Patrol.Data.Definition.ItemPrefabsDB ItemPrefabsDB { get; set; }

        /// <summary>
        /// Maps each teleport to its scene name; the attic entry is only a prefix. A teleport
        /// missing here makes the lookup in CallbackAfterFadeComplete throw KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<Teleport, string> _sceneNames = new Dictionary<Teleport, string>() {
            {Teleport.TELEPORT_ATTIC, "LOC_Attic"},
            {Teleport.TELEPORT_SCHOOL, "LOC_School"},
            {Teleport.TELEPORT_BUSSTOP, "LOC_BusStop"},
            {Teleport.TELEPORT_PARK, "LOC_Park"},
            {Teleport.TELEPORT_FOREST, "LOC_Forest"},
            {Teleport.TELEPORT_CITY, "LOC_City"},
            {Teleport.TELEPORT_CITYMAP, "LOC_CityMap"},
            {Teleport.TELEPORT_SQUARE, "LOC_Square"},
            {Teleport.TELEPORT_CITYGRAY, "LOC_CityGray"},
        };

        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check.
        /// </summary>
        public event Action<Teleport> OnTeleportStarted = t => { };
        public event Action<Teleport> OnTeleportComplete = t => { };

        private bool _isInLoadProcess;

        /// <summary>
        /// _currentTeleportAttempt is the target of the running load; _lastTeleportPassed is copied
        /// from it just before Unity's load starts and backs CurrentScene.
        /// </summary>
        private Teleport _currentTeleportAttempt;
        private Teleport _lastTeleportPassed;

        /// <summary>
        /// Falls back to the attic when no teleport has been recorded yet, and always spawns at
        /// StartPoint.
        /// </summary>
        public void LoadLastPlayerScene() {
            var teleport = PlayerModel.LastVisitedTeleportName;
            if (teleport == Teleport.EMPTY)
                teleport = Teleport.TELEPORT_ATTIC;

            LoadScene(teleport, "StartPoint");
        }

        public void LoadScene(Teleport tpName, string spawnName = "StartPoint") {
            // A request made during a load is logged and discarded, not queued.
            if (_isInLoadProcess) {
                UnityEngine.Debug.LogError("Calling change scene being in scene loading process");
                return;
            }

            // This save runs before the model fields below change; a second save follows in the
            // fade callback, after they have changed.
            SaveController.SaveGame();

            PlayerSpawnModel.TeleportTo = spawnName;
            PlayerModel.LastVisitedTeleportName = tpName;

            _isInLoadProcess = true;
            _currentTeleportAttempt = tpName;

            // The attic loads with FadeType.Attic and every other scene with FadeType.Scene. The
            // load continues from the FadeComplete callback in both cases.
            FaderMediator.ShowFade(tpName != Teleport.TELEPORT_ATTIC ? FadeType.Scene : FadeType.Attic);
            FaderMediator.FadeComplete += CallbackAfterFadeComplete;
        }

        public void LoadFriendAttic(IAtticState atticState) {
            UnityEngine.Debug.LogError("Friend attic visit not implemented");
        }

        public Teleport CurrentScene {
            get { return _lastTeleportPassed; }
        }

        public bool IsInLoadProcess {
            get { return _isInLoadProcess; }
        }

        private void CallbackAfterFadeComplete() {
            // Unsubscribing first makes this a one-shot handler, so later fades do not start
            // another scene load.
            FaderMediator.FadeComplete -= CallbackAfterFadeComplete;

            OnTeleportStarted(_currentTeleportAttempt);
            SaveController.SaveGame();
            CacheLinkSync.ClearCache();

            string targetSceneName;
            if (_currentTeleportAttempt == Teleport.TELEPORT_ATTIC) {
                var currentAtticLevel = AtticModel.Level;
                // The attic scene depends on its level, so level 2 gives LOC_Attic_Level2; the
                // mediator also gets the current slots and storage before the load.
                targetSceneName = _sceneNames[Teleport.TELEPORT_ATTIC] + "_Level" + currentAtticLevel;

                AtticMediator.SetAtticData(
                    false,
                    AtticModel.AtticSlots,
                    AtticModel.Storage
                );
            } else {
                targetSceneName = _sceneNames[_currentTeleportAttempt];
            }

            // Subscribed before LoadScene, so CompleteLoad is already attached when Unity raises
            // sceneLoaded.
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += CompleteLoad;
            _lastTeleportPassed = _currentTeleportAttempt;
            UnityEngine.SceneManagement.SceneManager.LoadScene(targetSceneName, LoadSceneMode.Single);
        }

        private void CompleteLoad(Scene sc, LoadSceneMode mode) {
            // Also a one-shot handler; without removing it, every later scene load would finish
            // this switch again.
            UnityEngine.SceneManagement.SceneManager.sceneLoaded -= CompleteLoad;

            Resources.UnloadUnusedAssets();

            FinishSceneSwitch();
        }

        private void FinishSceneSwitch() {
            _isInLoadProcess = false;

            OnTeleportComplete(_lastTeleportPassed);
            FaderMediator.HideFade();
        }

        /// <summary>
        /// Gives the attic mediator the model's slots and storage as soon as dependencies are
        /// injected, before any scene load.
        /// </summary>
        public void OnInjected() {
            AtticMediator.SetAtticData(
                false,
                AtticModel.AtticSlots,
                AtticModel.Storage
            );
        }
    }
}
