/*
 * On entry the state finishes at once. QuestsModel is set through the Dependency attribute, and
 * its getter is private, so only this class can read it.
 */
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.QuestScenarios.Actions;
using HutongGames.PlayMaker;
using UnityDI;

namespace DRARITEC.Patrol.PlayMakerExtensions
{
    public sealed class SimpleEventCompleteCheck : DependencyStateAction
    {
        public FsmEvent EventIfComplette;
        public FsmEvent EventIfNotComplette;
        public string ItemNameToCollect = "Any";

        [Dependency]
        public QuestsModel QuestsModel { private get; set; }
        
        public override void OnEnter()
        {
            Finish();
        }
    }
}
