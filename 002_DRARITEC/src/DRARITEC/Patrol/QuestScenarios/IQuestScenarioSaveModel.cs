/*
 * Quest scenario save store that lists all saves, saves one, and removes one by scenario name.
 */
using System.Collections.Generic;

namespace DRARITEC.Patrol.QuestScenarios
{
    public interface IQuestScenarioSaveModel
    {
        IEnumerable<ScenarioSave> GetAllSaves();
        void SaveScenarioProgress(ScenarioSave save);
        void RemoveSave(string scenarioName);
    }
}
