/*
 * Plays scenarios through the running game: the HUD, phone and quest generators handed over at the
 * tutorial's end, daily quests counting purchases and familiar photos, a reminder hint, a scenario
 * that gets past an ongoing upgrade and a teleport, the tutorial's highlight and hand, and a
 * seasonal quest's time window. Tests that need scenario actions no game scenario uses load their
 * own JSON through Game.StartOwnScenario. The nested Clock replaces the quest scenario manager's
 * time source, so a test moves time by setting one property and calling CheckDB.
 */
using System;
using System.Linq;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.QuestScenarios;
using DRARITEC.Patrol.TimeManagement;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.UI;
using Patrol.Host;
using UnityEngine;
using Xunit;

namespace Patrol.Tests
{
	[Collection("Game")]
	public class ScenarioTests
	{
		/// <summary>
		/// HUD panel prefix; the tests append button names to it.
		/// </summary>
		const string Hud = "GuiRoot/Camera/HUD(Clone)/";

		/// <summary>
		/// Time source whose value the test sets; CheckDB reads it through the manager.
		/// </summary>
		sealed class Clock : ICurrentTimeProvider
		{
			public DateTime CurrentTimeUtc { get; set; }
		}

		[Fact]
		public void TutorialEndHandsOverTheHudThePhoneAndTheQuestGenerators()
		{
			using (var game = new Game())
			{
				Game.ContinueDialogue(Game.FirstLine);
				// The inventory button only appears once the tutorial ends.
				Assert.DoesNotContain(Hud + "InventoryButton", GameStart.Screen());
				Game.TapNpc(InteractiveObjectID.NPC_BusStop_Girls);
				Game.ContinueDialogue("They seem nice. I think I'll like it here.", "PcMessage");
				GameStart.RunFrames(2);

				string screen = GameStart.Screen();
				foreach (string button in new[] { "InventoryButton", "MobileButton", "FamiliarpediaButton", "MapButton", "MagicPanel" })
				{
					Assert.Contains(Hud + button, screen);
				}
				// The phone lists its three sections as buttons.
				Game.Click(Hud + "MobileButton");
				GameStart.RunFrames(2);
				screen = GameStart.Screen();
				foreach (string button in new[] { "MessagesButton", "QuestsButton", "DailyQuestsButton" })
				{
					Assert.Contains("Main/" + button + " [button]", screen);
				}

				Assert.Equal(4, game.Resolve<DailyQuestModel>().GetDailyQuests().Count);
				Assert.NotNull(game.State.SeasonQuestState.CurrentSeasonQuest);

				// Every control the game reads is handed over, the attic's ones too.
				var controls = game.Resolve<GuiControlsManager>();
				foreach (GuiControlID control in Enum.GetValues(typeof(GuiControlID)))
				{
					// Every GuiControlID is on except the debug controls and the skip-tutorial
					// button.
					Assert.Equal(control != GuiControlID.DebugControls && control != GuiControlID.SkipTutorialButton, controls.GetGuiControlState(control));
				}
				// "back" closes the phone before the map opens.
				Game.Execute("back");
				Game.Click(Hud + "MapButton");
				Game.Click("GuiRoot/Camera/MapView(Clone)/Map/Teleports/Attic");
				// Three seconds allow the attic to load before its panels are checked.
				GameStart.Wait(3);
				screen = GameStart.Screen();
				Assert.Contains("GuiRoot/Camera/AtticCustomization(Clone)/StartButton [button]", screen);
				Assert.Contains("GuiRoot/Camera/CharacterChoosePanel(Clone)/Girls/", screen);
				Assert.Empty(EngineHost.Exceptions);
			}
		}

		[Fact]
		public void DailyQuestsCountBoughtItemsAndFamiliarsPhotographedAtTheirSpot()
		{
			using (var game = new Game())
			{
				var daily = game.Resolve<DailyQuestModel>();
				var trade = game.Resolve<TradeModel>();
				// Only the third generator is on, giving a single BuyItem quest.
				daily.GeneratorIsActive = new[] { false, false, true, false };
				DailyQuest buy = daily.GetDailyQuests().Single();
				Assert.Equal(DailyActivity.BuyItem, buy.ActivityType);

				// A bought fern is no plain item for the BuyItem quest, nor a plant cut in the city,
				// where ferns don't grow.
				var city = new DailyQuest
				{
					ActivityType = DailyActivity.CutThePlant,
					Targets = { new CollectibleParamForDailyQuests(new InventoryId(InventoryType.Plant, "Any"), 1, Location.Urban) }
				};
				daily.AddDailyQuest(city);
				// The fern's group doesn't include Urban, so the city plant quest must not count
				// it.
				Assert.False(game.Resolve<CollectableGroupsDB>().GetByItemID("Plant_Fern_1").Location.HasFlag(Location.Urban));
				// Two ferns bought count for neither quest.
				Assert.True(trade.TryBuy("Plant_Fern_1", 2, false, false));
				Assert.Empty(city.AddedItemsPool);
				Assert.Empty(buy.AddedItemsPool);

				Assert.True(trade.TryBuy("CameraCharge", 2, false, false));
				Assert.True(trade.TryBuy("SickleCharge", 3, false, false));
				// Camera and sickle charges count: 2 + 3 = 5.
				Assert.Equal(5, buy.AddedItemsPool.Sum(x => x.Quantity));
				Assert.True(daily.DailyQuestCanBePassed(buy));

				// Each spot a familiar photo quest may name is one some familiar group lives at.
				foreach (Location spot in new[] { Location.Tree, Location.Flower, Location.Urban })
				{
					var photo = new DailyQuest
					{
						ActivityType = DailyActivity.PhotoFamiliar,
						Targets = { new CollectibleParamForDailyQuests(new InventoryId(InventoryType.Familiar, "Any"), 1, spot) }
					};
					daily.AddDailyQuest(photo);
					// Takes the first familiar group living at the spot and its first item; adding
					// that item to the inventory counts as a photo there.
					string familiar = game.Resolve<CollectableGroupsDB>().Familiars.First(group => group.Location.HasFlag(spot)).ItemsId[0];
					game.Resolve<IPlayerItemsModel>().Inventory.Add(familiar, 1);
					// The spot name labels which case failed.
					Assert.True(daily.DailyQuestCanBePassed(photo), spot.ToString());
				}
			}
		}

		[Fact]
		public void ReminderHintShowsAfterItsTimerAndGoesWhenTheItemIsBought()
		{
			using (var game = new Game())
			{
				// No shipped scenario uses ActivateReminder yet: the test brings one of its own.
				const string scenario = "Reminder_BuyCameraCharge";
				const string hint = Game.Dialogue + "/Tooltip/Message label=\"Buy a camera charge in the shop.\"";
				game.StartOwnScenario(scenario);
				// After 0.5 s the timer hasn't run out, so no tooltip shows yet.
				GameStart.Wait(0.5f);
				Assert.DoesNotContain(Game.Dialogue + "/Tooltip", GameStart.Screen());
				// The hint must appear within 2 s more.
				Game.WaitFor(() => GameStart.Screen().Contains(hint), 2);

				// Buying the item asked for removes the tooltip.
				Assert.True(game.Resolve<TradeModel>().TryBuy("CameraCharge", 1, false, false));
				GameStart.RunFrames(2);
				Assert.DoesNotContain(Game.Dialogue + "/Tooltip", GameStart.Screen());
				Assert.Empty(EngineHost.Exceptions);
			}
		}

		[Fact]
		public void AScenarioGoesOnWhenItsUpgradeIsAlreadyUnderWayAndAfterATeleportWithoutVideo()
		{
			using (var game = new Game())
			{
				// No shipped scenario uses these actions yet: the test brings one of its own.
				const string scenario = "Upgrade_ThenCity";
				var upgrades = game.Resolve<LocationUpgradesModel>();
				game.Resolve<IPlayerItemsModel>().Inventory.Add("Plant_Dandelion_1", 3);
				upgrades.StartLocationUpgrade(LocationUpgradeID.UP_Attic_Attic);
				// The upgrade is already under way before the scenario runs.
				Assert.Equal(LocationUpgradeState.InProgress, upgrades.GetLocationUpgradeState(LocationUpgradeID.UP_Attic_Attic));

				game.StartOwnScenario(scenario);
				// The scenario must get past the running upgrade and its teleport within 3 s: the
				// active scene becomes the city and the scenario leaves no save.
				GameStart.Wait(3);
				Assert.Equal("LOC_City", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
				Assert.DoesNotContain(game.Resolve<IQuestScenarioSaveModel>().GetAllSaves(), save => save.ScenarioName == scenario);
				Assert.Empty(EngineHost.Exceptions);
			}
		}

		[Fact]
		public void TutorialHighlightsTheFirstContinueButtonAndShowsTheHandDuringTheWalkHint()
		{
			using (var game = new Game())
			{
				const string button = Game.Dialogue + "/NpcMessage/ContinueButton";
				Game.WaitFor(() => GameStart.Screen().Contains(button));
				// Particles mark the first Continue button, and the hand isn't shown yet.
				Assert.Contains(button + "/HighlightParticles(Clone)", GameStart.Screen());
				Assert.DoesNotContain("TutorialScreenHand", GameStart.Screen());

				Game.Click(button);
				GameStart.RunFrames(2);
				string screen = GameStart.Screen();
				// After the click the particles are gone, the hand shows under UI Root and the
				// walk tooltip opens.
				Assert.DoesNotContain("HighlightParticles", screen);
				Assert.Contains("UI Root/Camera/TutorialScreenHand(Clone)", screen);
				Assert.Contains(Game.Dialogue + "/Tooltip/Message", screen);
			}
		}

		[Fact]
		public void NewYearQuestRunsInsideItsWindowAndIsTakenBackAfterIt()
		{
			using (var game = new Game())
			{
				const string id = "NewYearQuest";
				var scenarios = game.Resolve<QuestScenarioManager>();
				var objects = game.Resolve<IInteractiveObjectsManager>();
				var quests = game.Resolve<QuestsModel>();
				NewYearQuest quest = game.Resolve<QuestScenarioDB>().NewYearQuest;
				// The clock starts inside the quest's window.
				var clock = new Clock { CurrentTimeUtc = new DateTime(2016, 11, 22, 12, 0, 0, DateTimeKind.Utc) };
				// Replaces the manager's time source with the settable Clock.
				typeof(QuestScenarioManager).GetProperty("CurrentTimeProvider").SetValue(scenarios, clock);

				// What SwitchOnNeyYearQuest does.
				game.State.NewYearQuestEnabled = true;
				// With the flag on and the time inside the window, CheckDB adds the quest, shows
				// the tree and sends the first message.
				scenarios.CheckDB();
				Assert.True(scenarios.Contains(id));
				Assert.True(objects.CheckIfVisible(InteractiveObjectID.UP_Attic_ChristmasTree));
				Assert.Contains(game.Resolve<MessagesModel>().Messages, message => message.Text == quest.Messages[0]);
				Assert.Equal(quest.QuestDescriptions[0], quests.GetQuestById(id).QuestDescription);

				// The tree's levels after the first are the quest's three stages, asking for what each stage collects.
				var levels = game.Resolve<UnlocksDB>().GetLocationUpgradeData(LocationUpgradeID.UP_Attic_ChristmasTree).UpgradeLevels;
				var stages = new[] { quest.FirstUpgrade, quest.SecondUpgrade, quest.ThirdUpgrade };
				// One tree level more than stages: the first level isn't a stage.
				Assert.Equal(stages.Length + 1, levels.Length);
				for (int i = 0; i < stages.Length; i++)
				{
					// Each requirement is compared as name plus count; an item A needing 3 gives
					// A3 on both sides.
					Assert.Equal(stages[i].Select(x => x.CollectItemName + x.NeedToCollect), levels[i + 1].Requirements.Select(x => x.ID + x.Quantity));
				}

				// One day later the time lies outside the window, so CheckDB takes the quest back
				// and hides the tree.
				clock.CurrentTimeUtc = new DateTime(2016, 11, 23, 12, 0, 0, DateTimeKind.Utc);
				scenarios.CheckDB();
				Assert.False(scenarios.Contains(id));
				Assert.Null(quests.GetQuestById(id));
				Assert.False(objects.CheckIfVisible(InteractiveObjectID.UP_Attic_ChristmasTree));
				// The tree's level is left at the number of stages, 3.
				Assert.Equal(stages.Length, game.Resolve<LocationUpgradesModel>().GetLocationUpgradeCurrentLevel(LocationUpgradeID.UP_Attic_ChristmasTree));
				Assert.Empty(EngineHost.Exceptions);
			}
		}
	}
}
