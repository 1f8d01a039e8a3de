/*
 * Unity asset, created through the DB/QuestScenarioDB menu, that holds a single NewYearQuest set
 * in the inspector.
 */
using DRARITEC.Patrol.Data.Definition.NPC;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Commands;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.Nature;
using UnityEngine;
using DRARITEC.Generic.Extensions;
using Newtonsoft.Json;

namespace DRARITEC.Patrol.QuestScenarios {
    [CreateAssetMenu(menuName = "DB/QuestScenarioDB")]
    public class QuestScenarioDB : ScriptableObject {
        public NewYearQuest NewYearQuest;
    }
}        
