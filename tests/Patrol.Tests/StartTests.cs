/*
 * Starts a fresh game and checks that the tutorial save exists, the bus-stop scene is active and
 * no engine exceptions occurred. It then checks that the inventory-time currency labels show the
 * starting amounts, and that coins gained before a restart come back from the save.
 */
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.QuestScenarios;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.UI;
using Patrol.Host;
using UnityEngine;
using Xunit;

namespace Patrol.Tests
{
	[Collection("Game")]
	public class StartTests
	{
		[Fact]
		public void FreshProfileRunsToTheGameAndItsSaveLoadsOnTheNextStart()
		{
			using (var game = new Game(3))
			{
				var saves = game.Resolve<IQuestScenarioSaveModel>().GetAllSaves();
				Assert.Contains(saves, save => save.ScenarioName == "Unlock1_Tutorial");
				Assert.Equal("LOC_BusStop", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
				Assert.Empty(EngineHost.Exceptions);

				// The HUD shows its currency panel while the inventory is open, as its button does.
				game.Resolve<IGuiRoot>().Show(GuiPanelID.Inventory);
				GameStart.RunFrames(1);
				var settings = game.Resolve<ProjectSettingsDB>();
				string screen = GameStart.Screen();
				// The expected labels are built from the project settings' start amounts, so the
				// test follows whatever values those settings hold.
				Assert.Contains("SoftCurrency/Label label=\"" + settings.StartSoftCurrencyAmount + "\"", screen);
				Assert.Contains("HardCurrency/Label label=\"" + settings.StartHardCurrencyAmount + "\"", screen);

				game.Resolve<CurrencyModel>().GainCurrency(5, CurrencyType.Soft);
				game.Restart(1);
				var currency = game.Resolve<CurrencyModel>();
				// Soft must be the start amount plus exactly the 5 gained before the restart; hard
				// was never touched and stays at its start amount.
				Assert.Equal(settings.StartSoftCurrencyAmount + 5, currency.GetCurrentCurrency(CurrencyType.Soft));
				Assert.Equal(settings.StartHardCurrencyAmount, currency.GetCurrentCurrency(CurrencyType.Hard));
			}
		}
	}
}
