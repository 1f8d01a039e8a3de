/*
 * Initialized under a UI root; SetView takes a Teleport location and a sprite string.
 */
using DRARITEC.Patrol.QuestScenarios.Actions;
using UnityEngine;

namespace DRARITEC.Patrol.UI.Map
{
    public interface IMapMediator
    {
        void Initialize(Transform uiRoot);
        void SetView(Teleport collectableLocation, string collectableSprite);
    }

}
