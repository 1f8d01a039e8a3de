/*
 * Same operations as IQuestScenarioSaveModel, except that GetSaves returns an array.
 */
namespace DRARITEC.Patrol.QuestScenarios
{
    public interface IQusetScenarioSaveModel
    {
        ScenarioSave[] GetSaves();
        void SaveScenarioProgress(ScenarioSave save);
        void RemoveSave(string scenarioSave);
    }
}
