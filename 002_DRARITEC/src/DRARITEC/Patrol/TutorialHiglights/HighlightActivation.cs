/*
 * Scenario action that starts or stops the named highlighting scheme, depending on SetEnabled. It
 * then finishes at once, so the scenario moves on without waiting.
 */
using DRARITEC.Patrol.QuestScenarios.Actions;
using UnityDI;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public class HighlightActivation : ScenarioBaseAction
    {
        public bool SetEnabled;
        public StrategyName StrategyName;

        [Dependency] public IHighlights Highlights { get; set; }

        public override void OnDerivedEnter()
        {
            if (SetEnabled)
            {
                // With HighlightMediator as Highlights, starting a scheme that is already running
                // stops it and replaces it.
                Highlights.StartHighlightingScheme(StrategyName);
            }
            else
            {
                Highlights.StopHighlightingScheme(StrategyName);
            }

            Finish();
        }

        public override bool IgnoreSaving
        {
            get { return true; }
        }

        public override bool ExecuteAtLoad
        {
            get { return false; }
        }
    }
}
