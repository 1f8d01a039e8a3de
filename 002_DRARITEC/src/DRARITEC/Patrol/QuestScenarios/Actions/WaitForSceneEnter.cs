/*
 * Scenario action that finishes when a teleport completes to SceneToWait. Completions to other
 * targets are ignored, and the handler stays subscribed until a match arrives or OnDerivedExit
 * runs.
 */
using DRARITEC.Patrol.SceneManagement;
using HutongGames.PlayMaker;
using UnityDI;

namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    public sealed class WaitForSceneEnter : ScenarioBaseAction
    {
        public Teleport SceneToWait;

        [Dependency]
        public ISceneManager SceneManager { get; set; }

        public override void OnDerivedEnter()
        {
            SceneManager.OnTeleportComplete += OnSceneLoaded;
        }

        private void OnSceneLoaded(Teleport tp)
        {
            if (tp != SceneToWait)
                return;
            Finish();
            SceneManager.OnTeleportComplete -= OnSceneLoaded;
        }
        public override void OnDerivedExit()
        {
            SceneManager.OnTeleportComplete -= OnSceneLoaded;
        }
    }
}
