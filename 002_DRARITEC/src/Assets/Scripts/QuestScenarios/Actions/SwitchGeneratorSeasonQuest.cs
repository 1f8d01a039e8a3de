/*
 * Turns the season quest manager on or off by copying the Enable flag into
 * SeasonQuestsManager.IsActivated, then finishes.
 */
using DRARITEC.Patrol.Data.Managers;
using DRARITEC.Patrol.QuestScenarios.Actions;
using UnityDI;

namespace Assets.Scripts.QuestScenarios.Actions
{
    public class SwitchGeneratorSeasonQuest : ScenarioBaseAction
    {
        public bool Enable;

        [Dependency]
        public SeasonQuestsManager SeasonQuestsManager
        {
            get;
            private set;
        }

    
        public override void OnDerivedEnter()
        {
            SeasonQuestsManager.IsActivated = Enable;
            Finish();
        }
    }
}
