/*
 * Exposes a single read-only member, the current attic state.
 */
using System;
using DRARITEC.Patrol.Data;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.QuestScenarios.Actions;
using Random = UnityEngine.Random;

namespace DRARITEC.Patrol.SceneManagement
{
    public interface ISceneModel
    {
        IAtticState CurrentAtticState { get; }
    }
}
