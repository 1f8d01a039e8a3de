using System.Linq;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.InteractiveObject;
using Patrol.Host;
using UnityEngine;
using Xunit;
using static Patrol.Tests.QuestTests;

namespace Patrol.Tests
{
	[Collection("Game")]
	public class ScenarioTests
	{
		const string Hud = "GuiRoot/Camera/HUD(Clone)/";

		[Fact]
		public void TutorialEndHandsOverTheHudThePhoneAndTheQuestGenerators()
		{
			using (var game = new Game())
			{
				ContinueDialogue(FirstLine);
				Assert.DoesNotContain(Hud + "InventoryButton", GameStart.Screen());
				TapNpc(InteractiveObjectID.NPC_BusStop_Girls);
				ContinueDialogue("They seem nice. I think I'll like it here.", "PcMessage");
				GameStart.RunFrames(2);

				string screen = GameStart.Screen();
				foreach (string button in new[] { "InventoryButton", "MobileButton", "FamiliarpediaButton", "MapButton", "MagicPanel" })
				{
					Assert.Contains(Hud + button, screen);
				}
				Click(Hud + "MobileButton");
				GameStart.RunFrames(2);
				screen = GameStart.Screen();
				foreach (string button in new[] { "MessagesButton", "QuestsButton", "DailyQuestsButton" })
				{
					Assert.Contains("Main/" + button + " [button]", screen);
				}

				Assert.Equal(4, game.Resolve<DailyQuestModel>().GetDailyQuests().Count);
				Assert.NotNull(State(game).SeasonQuestState.CurrentSeasonQuest);
				Assert.Empty(EngineHost.Exceptions);
			}
		}
	}
}
