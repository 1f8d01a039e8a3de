using DRARITEC.Patrol.QuestScenarios.Actions;
using UnityEngine;

namespace DRARITEC.Patrol.UI.Map
{
    /// <summary>
    /// Ties a quest-target marker to one map location; the map shows it only when this matches the
    /// quest location.
    /// </summary>
    public class LocationTargetInfo : MonoBehaviour {

        public Teleport Location;
        public UISprite InteractiveObjectIcon;
    }
}
