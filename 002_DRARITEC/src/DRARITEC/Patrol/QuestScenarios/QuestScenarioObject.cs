/*
 * Scene object that activates its QuestObjects only while QuestScenarioManager holds a scenario
 * whose id equals QuestId. It refreshes whenever the manager raises OnChangeState.
 */
namespace DRARITEC.Patrol.QuestScenarios
{
    using UnityDI.SceneObjectBinding;
    using UnityDI;
    using UnityEngine;

    public class QuestScenarioObject : SceneObject, IDependent
    {
        public string QuestId;

        public GameObject[] QuestObjects;

        [Dependency]
        public QuestScenarioManager QuestScenarioManager { get; private set; }

        public void OnInjected()
        {
            // Updating once before subscribing sets the right state at injection instead of
            // waiting for the next change.
            this.UpdateState();
            this.QuestScenarioManager.OnChangeState += this.UpdateState;
        }

        public void OnDestroy()
        {
            // Unity calls this when the object is destroyed; unsubscribing keeps the manager from
            // calling UpdateState on it afterwards.
            this.QuestScenarioManager.OnChangeState -= this.UpdateState;
        }

        private void UpdateState()
        {
            var activeState = this.QuestScenarioManager.Contains(this.QuestId);

            foreach (var questObject in this.QuestObjects)
            {
                questObject.SetActive(activeState);
            }
        }
    }
}
