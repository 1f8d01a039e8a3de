/*
 * Loads every FsmTemplate under the FSMs/QuestScenarios Resources folder once, in the constructor.
 * Templates are looked up by the value of their "ScenarioName" FSM string variable, not by asset
 * name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Patrol;

namespace DRARITEC.Patrol.QuestScenarios
{
	public sealed class QuestScenarioFiles : IQuestScenarioFiles
	{
		private const string QuestAssetPath = @"Assets\Resources\FSMs\QuestScenarios\";
		private const string LoadQuestAssetPath = @"FSMs\QuestScenarios\";

		private readonly List<FsmTemplate> _fsmTemplates = new List<FsmTemplate>();

		public QuestScenarioFiles()
		{
			
			ReloadResources();
		}
		
		public bool Contains(string scenarioName)
		{
			// Scans every loaded template linearly on each call.
			return _fsmTemplates.Any(x => x.fsm.GetFsmString("ScenarioName").Value == scenarioName);
		}

		public FsmTemplate GetScenario(string scenarioName)
		{
			FsmTemplate template = _fsmTemplates.FirstOrDefault(x => x.fsm.GetFsmString("ScenarioName").Value == scenarioName);

			// A missing name is only logged, so callers get null and must check for it.
			if (template == null)
			{
				Debug.Log("Can't find scenario with name " + scenarioName);
			}

		    return template;
		}

        private void ReloadResources()
        {
            // Clearing first keeps a repeated load from duplicating templates. When several
            // templates share a ScenarioName, the first one loaded wins.
            _fsmTemplates.Clear();
            _fsmTemplates.AddRange(Resources.LoadAll<FsmTemplate>(LoadQuestAssetPath));
        }
	}
}
