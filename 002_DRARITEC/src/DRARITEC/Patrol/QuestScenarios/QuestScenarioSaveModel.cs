/*
 * Stores ScenarioSave records in the game state's ScenarioSaves dictionary, keyed by scenario
 * name. OnInjected caches the game state, and any call before it throws NullReferenceException.
 */
using System.Collections.Generic;
using DRARITEC.Patrol.Data.State;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.QuestScenarios
{
    public sealed class QuestScenarioSaveModel : IDependent, IQuestScenarioSaveModel
    {
        private GameState _gameState;

        [Dependency]
        public ISaveController SaveController { get; set; }

        public void OnInjected()
        {
            _gameState = SaveController.GameState;
        }

        public IEnumerable<ScenarioSave> GetAllSaves()
        {
            // A live view: saving or removing while a caller is still enumerating it throws
            // InvalidOperationException.
            return _gameState.ScenarioSaves.Values;
        }

        public void SaveScenarioProgress(ScenarioSave save)
        {
            // A save with the same ScenarioName replaces the earlier one, so each name has at most
            // one save.
            Remove(save.ScenarioName);
            _gameState.ScenarioSaves[save.ScenarioName] = save;
        }

        public void RemoveSave(string scenarioName)
        {
            Remove(scenarioName);
        }

        private void Remove(string scenarioName)
        {
            // Removing an absent name does nothing.
            if (_gameState.ScenarioSaves.ContainsKey(scenarioName))
            {
                _gameState.ScenarioSaves.Remove(scenarioName);
            }
        }
    }
}
