/*
 * Creates and tracks one QuestRunnerInstance per running scenario, keyed by scenario name, pairing
 * each FsmTemplate from IQuestScenarioFiles with its ScenarioSave from IQuestScenarioSaveModel.
 * Initialize must run first: it builds the starting set from the saves, or from a single tutorial
 * save on a first run, and creates the host GameObject. The scenario-driven methods then start,
 * finish or save instances and keep the save model in step. OnDispose ends all instances and
 * leaves the runner unusable.
 */
using System;
using System.Linq;
using DRARITEC.Patrol.Data.Models;
using UnityDI;
using UnityEngine;
using System.Collections.Generic;

namespace DRARITEC.Patrol.QuestScenarios
{
    public class QuestScenarioRunner
    {
        /// <summary>
        /// Null until Initialize runs; it then persists across scene loads.
        /// </summary>
        private GameObject fsmHost;

        private Dictionary<string, QuestRunnerInstance> _fsms = new Dictionary<string, QuestRunnerInstance>();

        [Dependency]
        public IQuestScenarioSaveModel QuestScenarioSaveModel { get; set; }

        [Dependency]
        public IQuestScenarioFiles QuestScenarioFiles { get; set; }

        [Dependency]
        public PlayerModel PlayerModel { private get; set; }

        public void Initialize()
        {
            ScenarioSave[] saves = null;
            // On a first run only the new tutorial save is started, even if the save model holds
            // others. The flag is set first so later runs load every save instead.
            if (!this.PlayerModel.FirstScenarioGiven)
            {
                this.PlayerModel.FirstScenarioGiven = true;
                // A null SavedStateName and an empty TimePointer describe a scenario with no
                // progress yet.
                var firstTutorScenario = new ScenarioSave()
                {
                    ScenarioName = "Unlock1_Tutorial",
                    SavedStateName = null,
                    TimePointer = string.Empty,
                    ExecutedActions = new string[0]
                };
                this.QuestScenarioSaveModel.SaveScenarioProgress(firstTutorScenario);
                saves = new[] { firstTutorScenario };
            }
            else
            {
                saves = this.QuestScenarioSaveModel.GetAllSaves().ToArray();
            }

            fsmHost = new GameObject("QuestScenarioRunner");
            UnityEngine.Object.DontDestroyOnLoad(fsmHost);

            foreach (var scenarioSave in saves)
            {
                var scenarioName = scenarioSave.ScenarioName;
                FsmTemplate scenario = this.QuestScenarioFiles.GetScenario(scenarioName);

                if (scenario == null)
                    continue;

                // Read from the template's "TutorTypeOfTemplate" FSM bool. Tutorial scenarios are
                // skipped when tutorials are disabled, but their saves stay in the save model.
                var isTutorial = scenario.fsm.GetFsmBool("TutorTypeOfTemplate").Value;

                if (!PlayerModel.IsTutorialEnabled && isTutorial != false)
                    continue;

                var runnerInstance = new QuestRunnerInstance(fsmHost, scenario, scenarioSave);
                // Add throws if two saves carry the same ScenarioName.
                _fsms.Add(scenarioName, runnerInstance);
            }
        }

        public void ScenarioSendsFinishedEvent(string scenarioName)
        {
            // An unknown name raises no error, and the sweep below still runs.
            if (_fsms.ContainsKey(scenarioName))
            {
                var fsm = _fsms[scenarioName];
                _fsms.Remove(scenarioName);
                fsm.Dispose();
                this.QuestScenarioSaveModel.RemoveSave(scenarioName);
            }

            // Also disposes every other instance whose Finished flag is set and deletes its save.
            this.ClearInactiveFSMs();
        }

        public void SkipWaitTimeForAllScenarios()
        {
            // Outside cheat builds this does nothing.
            if (!BuildSettings.IsCheatMode)
                return;

            foreach (var fsm in this._fsms)
            {
                fsm.Value.SkipWaitTimeCommand();
            }
        }

        public void ScenarioSendsStartAnotherEvent(string scenarioName)
        {
            if (!QuestScenarioFiles.Contains(scenarioName))
            {
                Debug.LogError("Cant find quest scenario with name " + scenarioName);
                return;
            }

            var allSaves = this.QuestScenarioSaveModel.GetAllSaves();

            var template = QuestScenarioFiles.GetScenario(scenarioName);

            QuestRunnerInstance runnerInstance = null;

            // An existing save is resumed rather than replaced, although this is logged as an
            // error.
            if (allSaves.Any(x => x.ScenarioName == scenarioName))
            {
                Debug.LogError("Scenarion tryed to start new scenario that allready have saved progress in model");
                runnerInstance = new QuestRunnerInstance(fsmHost, template, allSaves.First(x => x.ScenarioName == scenarioName));

            }
            else
            {
                // ExecutedActions is left null here, unlike the empty array Initialize uses for
                // the tutorial save.
                var saveData = new ScenarioSave()
                {
                    ScenarioName = scenarioName,
                    SavedStateName = null,
                    TimePointer = string.Empty,
                };

                this.QuestScenarioSaveModel.SaveScenarioProgress(saveData);
                runnerInstance = new QuestRunnerInstance(fsmHost, template, saveData);

            }

            // Checked only after the save is written and the instance built, so a duplicate call
            // disposes that new instance.
            if (_fsms.ContainsKey(scenarioName))
            {
                Debug.LogError("ALREADY RUNNING SCENARIO WITH NAME = " + scenarioName);
                runnerInstance.Dispose();
                return;
            }

            _fsms.Add(scenarioName, runnerInstance);
        }

        public void SkipTutorial()
        {
            // Iterating a copy allows removal inside the loop. Only runners whose template is
            // flagged as a tutorial are disposed, and their saves remain in the save model.
            foreach (var fsmPair in this._fsms.ToArray()) 
            {                
                var name = fsmPair.Value.ScenarioName;
                FsmTemplate scenario = this.QuestScenarioFiles.GetScenario(name);
             
                if (scenario != null && scenario.fsm.GetFsmBool("TutorTypeOfTemplate").Value)
                {
                    fsmPair.Value.Dispose();
                    _fsms.Remove(fsmPair.Key);
                }
            }
        }

        public void ScenarioActionFinished(string fsmName)
        {
            QuestRunnerInstance fsm;
            if (!this._fsms.TryGetValue(fsmName, out fsm))
            {
                Debug.LogError("cant save state executed");
                return;
            }

            // Saving is done by the runner instance; an unknown name is only logged.
            fsm.SaveRunnerState();
        }

        public void ForceScenarioForSave(string fsmName)
        {
            ScenarioActionFinished(fsmName);
        }

        public void OnDispose()
        {
            foreach (var keyValuePair in this._fsms.ToArray())
            {
                keyValuePair.Value.Dispose();
            }

            this._fsms.Clear();
            // After this, every method that touches _fsms throws NullReferenceException, so this
            // must be the last call.
            this._fsms = null;
        }

        private void ClearInactiveFSMs()
        {
            // The array copy makes removal during the loop legal. This sweep covers instances that
            // ScenarioSendsFinishedEvent did not name.
            foreach (var keyValuePair in this._fsms.ToArray())
            {
                if (!keyValuePair.Value.Finished)
                    continue;
                var name = keyValuePair.Key;
                keyValuePair.Value.Dispose();
                this._fsms.Remove(name);
                this.QuestScenarioSaveModel.RemoveSave(name);
            }
        }
    }
}
