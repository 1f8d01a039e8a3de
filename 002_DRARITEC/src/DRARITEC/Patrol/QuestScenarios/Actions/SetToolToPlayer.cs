/*
 * Gives the player a tool at a set level from a scenario state. It sets CameraLevel or SickleLevel
 * on ToolsModel. It also passes a one-entry reward keyed by tool and level to RewardMediator, then
 * finishes.
 */
using DRARITEC.Patrol.Collectables;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.UI;
using System.Collections.Generic;
using UnityDI;

namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    /// <summary>
    /// PlayMaker action. Set tool to player
    /// </summary>
    public sealed class SetToolToPlayer : ScenarioBaseAction
    {
        /// <summary>
        /// Tool
        /// </summary>
        public ToolType Tool;

        /// <summary>
        /// Level
        /// </summary>
        public int ToolLevel;
        
        [Dependency]
        public ToolsModel ToolsModel { private get; set; }

        [Dependency]
        public RewardMediator RewardMediator { private get; set; }

        public override void OnDerivedEnter()
        {
            var list = new Dictionary<string, int>();
            // Any ToolType other than Camera takes the sickle branch.
            if (Tool == ToolType.Camera)
            {
                // The reward key joins the prefix and the level, e.g. ToolLevel 2 gives
                // "CameraLevel2" with count 1.
                list.Add("CameraLevel" + ToolLevel, 1);
                ToolsModel.CameraLevel = ToolLevel;
            }
            else
            {
                list.Add("SickleLevel" + ToolLevel, 1);
                ToolsModel.SickleLevel = ToolLevel;
            }

            RewardMediator.InitReward(list);
            Finish();
        }
    }
}
