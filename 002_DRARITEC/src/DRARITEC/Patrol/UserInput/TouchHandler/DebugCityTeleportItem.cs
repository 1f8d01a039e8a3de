/*
 * Debug tap target that loads the scene named by its serialized Teleport value and places the
 * player at the "StartPoint" entry. The load goes through an injected scene manager.
 */
namespace DRARITEC.Patrol.UserInput.TouchHandler
{
    using UnityEngine;

    using DRARITEC.Patrol.QuestScenarios.Actions;
    using DRARITEC.Patrol.SceneManagement;
    using DRARITEC.Patrol.UserInput.TouchProcessor;
    using UnityDI.SceneObjectBinding;
    using UnityDI;

    public class DebugCityTeleportItem : SceneObject, ITapProcessor
    {
        #region Fields

        [SerializeField]
        private Teleport _teleport;

        #endregion

        #region Properties

        /// <summary>
        /// Filled in by dependency injection. It must be set before the first tap that has a
        /// non-empty teleport.
        /// </summary>
        [Dependency]
        public ISceneManager SceneManager { get; set; }

        #endregion

        #region Methods

        #region Interface Methods

        public void ProcessTap(TapType tapType)
        {
            // Teleport.EMPTY means no destination, so the tap does nothing.
            if (_teleport != Teleport.EMPTY)
                this.SceneManager.LoadScene(_teleport, "StartPoint");
        }

        #endregion

        #endregion
    }
}
