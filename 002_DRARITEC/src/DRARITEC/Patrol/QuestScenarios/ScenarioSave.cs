/*
 * Serializable record of one quest scenario's progress, stored by QuestScenarioSaveModel and
 * passed to QuestRunnerInstance.
 */
namespace DRARITEC.Patrol.QuestScenarios
{
    using global::System;
    using global::System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class ScenarioSave
    {
        /// <summary>
        /// IsRequired makes data contract deserialization fail when the member is missing from the
        /// data.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string ScenarioName;

        [DataMember(IsRequired = true)]
        public string TimePointer;

        [DataMember(IsRequired = true)]
        public string SavedStateName;

        [DataMember(IsRequired = true)]
        public string[] ExecutedActions;
    }
}
