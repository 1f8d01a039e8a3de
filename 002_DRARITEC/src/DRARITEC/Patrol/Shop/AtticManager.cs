/*
 * Reloads the attic scene at StartPoint when the attic model reports a finished upgrade, but only
 * while the attic is the current scene. The subscription made in OnInjected is removed in
 * OnDestroy, so a destroyed manager stops reacting.
 */
namespace DRARITEC.Patrol.Shop
{
    using Data.Models;
    using SceneManagement;
    using UI;
    using UnityDI;
    using UnityDI.SceneObjectBinding;
    using UnityEngine;

    public class AtticManager : SceneObject, IDependent {
        [Dependency]
        public Camera Camera { private get; set; }

        [Dependency]
        public AtticModel AtticModel { private get; set; }

        [Dependency]
        public ISceneManager SceneManager { get; set; }

        public void OnInjected() {
            AtticModel.UpgradeFinished += OnLevelUp;
        }

        public void OnDestroy() {
            AtticModel.UpgradeFinished -= OnLevelUp;
        }

        private void OnLevelUp() {
            if (SceneManager.CurrentScene == QuestScenarios.Actions.Teleport.TELEPORT_ATTIC) {
                SceneManager.LoadScene(QuestScenarios.Actions.Teleport.TELEPORT_ATTIC, "StartPoint");
            }
        }

        /// <summary>
        /// Editor context-menu entries; each of the three only reloads the attic at StartPoint.
        /// </summary>
        [ContextMenu("Grade Up")]
        public void GradeUp() {
            SceneManager.LoadScene(QuestScenarios.Actions.Teleport.TELEPORT_ATTIC, "StartPoint");
        }

        [ContextMenu("Grade Down")]
        public void GradeDown() {
            SceneManager.LoadScene(QuestScenarios.Actions.Teleport.TELEPORT_ATTIC, "StartPoint");
        }

        [ContextMenu("Grade 0")]
        public void Grade0() {
            SceneManager.LoadScene(QuestScenarios.Actions.Teleport.TELEPORT_ATTIC, "StartPoint");
        }
    }
}
