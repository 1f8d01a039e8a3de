/*
 * Scene loading contract with teleport start and complete events, the current scene, and a flag
 * that reports a load in progress.
 */
using System;
using DRARITEC.Patrol.QuestScenarios.Actions;

namespace DRARITEC.Patrol.SceneManagement
{
    public interface ISceneManager
    {
        event Action<Teleport> OnTeleportStarted;
        event Action<Teleport> OnTeleportComplete;

        void LoadLastPlayerScene();
        /// <summary>
        /// When spawnName is omitted, StartPoint is passed.
        /// </summary>
        void LoadScene(Teleport tpName, string spawnName = "StartPoint");
        void LoadFriendAttic(IAtticState atticState);
        Teleport CurrentScene { get; }
        bool IsInLoadProcess { get; }
    }
}
