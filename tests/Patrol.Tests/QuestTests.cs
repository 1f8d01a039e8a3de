/*
 * Drives the running game through its quest systems and checks what comes out: the tutorial
 * scenario and its save, the quest list with its reward commands, season quests, daily quests with
 * the reward box, and reminders. Each test opens a Game, which boots on a fresh profile, resolves
 * models from the scene container, acts on them directly or through the screen, and asserts on
 * models, GameState, scenario saves and the screen dump. The Save helper returns null once a
 * scenario has no save left. Several tests call Restart to see what a quit and a new boot from the
 * same player data keep.
 */
using System;
using System.Linq;
using Assets.Scripts.QuestScenarios.Actions;
using Assets.Scripts.QuestScenarios.Reminders;
using DRARITEC.AppodealAds;
using DRARITEC.Patrol.Commands;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Definition.NPC;
using DRARITEC.Patrol.Data.Definition.Quest;
using DRARITEC.Patrol.Data.Managers;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Dialogues;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.QuestScenarios;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.UI;
using Patrol.Host;
using UnityEngine;
using Xunit;

namespace Patrol.Tests
{
	/// <summary>
	/// Joins the collection whose definition turns off parallel runs, since each test holds the one
	/// engine while it runs.
	/// </summary>
	[Collection("Game")]
	public class QuestTests
	{
		/// <summary>
		/// The tutorial scenario's name as its save records it.
		/// </summary>
		const string Tutorial = "Unlock1_Tutorial";
		/// <summary>
		/// The trailing slash matches only the reward popup's children in the screen dump.
		/// </summary>
		const string Reward = "GuiRoot/Camera/Reward(Clone)/";

		/// <summary>
		/// SingleOrDefault gives null when the scenario has no save and throws if two saves carry
		/// the same name.
		/// </summary>
		static ScenarioSave Save(Game game, string scenario)
		{
			return game.Resolve<IQuestScenarioSaveModel>().GetAllSaves().SingleOrDefault(save => save.ScenarioName == scenario);
		}

		[Fact]
		public void TutorialDialogueMovesOnWithItsContinueButtonAndARestartResumesAtTheSavedState()
		{
			using (var game = new Game())
			{
				// A tutorial hint hidden while the line is open leaves its Continue button working.
				game.Resolve<DialogueMediator>().HideTooltip();
				// ContinueDialogue waits for the Continue button, checks that the label is exactly
				// the first line, then clicks it.
				Game.ContinueDialogue(Game.FirstLine);

				// That single click carries the scenario through states 2 and 3 to State 4, which
				// is both its saved state and the last executed action.
				ScenarioSave save = Save(game, Tutorial);
				Assert.Equal("State 4", save.SavedStateName);
				Assert.Equal(new[] { "State 2", "State 3", "State 4" }, save.ExecutedActions);
				Assert.DoesNotContain("NpcMessage", GameStart.Screen());

				// Restart quits, boots from the same DataPath and waits 2 s, so the scenario
				// resumes from its save: State 4 shows the tooltip, not the NPC line again.
				game.Restart();
				Assert.Equal("State 4", Save(game, Tutorial).SavedStateName);
				string screen = GameStart.Screen();
				Assert.DoesNotContain("NpcMessage", screen);
				Assert.Contains(Game.Dialogue + "/Tooltip/Message", screen);
				// EngineHost.Exceptions gathers the exceptions scripts threw; empty means none
				// did.
				Assert.Empty(EngineHost.Exceptions);
			}
		}

		[Fact]
		public void FinishedTutorialDropsItsSaveAndDoesNotRunAgain()
		{
			using (var game = new Game())
			{
				var controls = game.Resolve<GuiControlsManager>();
				Game.ContinueDialogue(Game.FirstLine);
				// Before the tutorial ends, the map control has not been given yet.
				Assert.False(controls.GetGuiControlState(GuiControlID.MapButton));

				// TapNpc builds the NPC object with its id and tap processor and taps it, as if
				// the player stood next to it.
				Game.TapNpc(InteractiveObjectID.NPC_BusStop_Girls);
				Game.ContinueDialogue("They seem nice. I think I'll like it here.", "PcMessage");
				// Two frames let the scenario finish and hand over the controls before the checks.
				GameStart.RunFrames(2);

				// A finished scenario drops its save instead of keeping a final state.
				Assert.Null(Save(game, Tutorial));
				Assert.True(controls.GetGuiControlState(GuiControlID.MapButton));

				game.Restart();
				Assert.Null(Save(game, Tutorial));
				// With the slash, this matches any child of the dialogue panel, so nothing of the
				// tutorial dialogue opens again.
				Assert.DoesNotContain(Game.Dialogue + "/", GameStart.Screen());
				Assert.True(game.Resolve<GuiControlsManager>().GetGuiControlState(GuiControlID.MapButton));
			}
		}

		[Fact]
		public void QuestsAreAddedMarkedCollectedCompletedAndRewarded()
		{
			using (var game = new Game())
			{
				var quests = game.Resolve<QuestsModel>();
				var items = game.Resolve<IPlayerItemsModel>();
				var currency = game.Resolve<CurrencyModel>();
				// Taken before any reward, so the last check measures only the 100 given below.
				int soft = currency.GetCurrentCurrency(CurrencyType.Soft);
				var factory = new CommandsFactory();

				factory.AddTextQuestCommand("Q_Letter", "A letter", "Read the letter.", InteractiveObjectID.NPC_Alyonka).Execute();
				var cats = new CollectibleParam { CollectItemName = "Fam_Cat", NeedToCollect = 2 };
				factory.AddCollectableQuestCommand("Q_Cats", "Cats", "Photograph two cats.", InteractiveObjectID.NPC_City_Cat, new[] { cats }.ToList()).Execute();
				Assert.Equal(QuestType.TextDescription, quests.GetQuestById("Q_Letter").QuestType);
				// The first quest added becomes the marked one.
				Assert.Equal("Q_Letter", quests.GetMarkedQuest().Id);
				Assert.Equal(QuestStatus.Collecting, quests.GetQuestById("Q_Cats").QuestStatus);

				// Marking another quest clears Mark on the one marked before.
				quests.ChangeMarkedQuest("Q_Cats");
				Assert.Equal("Q_Cats", quests.GetMarkedQuest().Id);
				Assert.False(quests.GetQuestById("Q_Letter").Mark);

				// Items Fam_Cat_1 and Fam_Cat_3 both count toward the Fam_Cat target: one
				// Fam_Cat_1 gives Collected 1, and two Fam_Cat_3 on top bring it to 2, the amount
				// needed.
				items.Inventory.Add("Fam_Cat_1", 1);
				Assert.Equal(1, quests.GetQuestById("Q_Cats").CollectibleParams[0].Collected);
				items.Inventory.Add("Fam_Cat_3", 2);
				Assert.Equal(2, quests.GetQuestById("Q_Cats").CollectibleParams[0].Collected);
				Assert.Equal(RecencyStatus.Collected, quests.GetQuestById("Q_Cats").RecencyStatus);

				// The order is pass, remove, reward; the asserts check what the three together
				// leave.
				factory.PassQuest("Q_Cats").Execute();
				factory.RemoveQuestCommand("Q_Cats").Execute();
				factory.GiveRewardCommand(100).Execute();
				GameStart.RunFrames(2);

				// The two Fam_Cat_3 are gone from the inventory while the single Fam_Cat_1 stays.
				Assert.Equal(1, items.GetConcreteItemQuantity("Fam_Cat_1"));
				Assert.Equal(0, items.GetConcreteItemQuantity("Fam_Cat_3"));
				Assert.Null(quests.GetQuestById("Q_Cats"));
				// With the marked quest removed, the mark goes back to Q_Letter.
				Assert.Equal("Q_Letter", quests.GetMarkedQuest().Id);
				Assert.Equal(soft + 100, currency.GetCurrentCurrency(CurrencyType.Soft));
				// The screen dump is split into lines so that one line must be under the reward
				// popup and show the count 100.
				Assert.Contains(GameStart.Screen().Split('\n'), line => line.StartsWith(Reward) && line.Contains("/Count label=\"100\""));
			}
		}

		[Fact]
		public void SeasonCooldownAndRewardComeFromTheTableRowOfTheSeasonQuestCount()
		{
			using (var game = new Game())
			{
				var season = game.Resolve<SeasonQuestsManager>();
				var table = game.Resolve<SeasonQuestsDB>().TimeRewardCoupleTable;
				var currency = game.Resolve<CurrencyModel>();
				var quests = game.Resolve<QuestsModel>();
				var factory = new CommandsFactory();
				// Activating the manager gives a current season quest, whose id assertRow reads.
				season.IsActivated = true;

				// The cooldown and reward steps of the season quest's chain.
				Action<int> assertRow = row =>
				{
					string id = game.State.SeasonQuestState.CurrentSeasonQuest.Id;
					// A waiting quest added under the season quest's id takes its cooldown from
					// the table row of the current count.
					factory.AddWaitingQuestCommand(id, "Wait", "Come back later.", InteractiveObjectID.NPC_City_Guide).Execute();
					Assert.Equal(table[row].Cooldown, quests.GetQuestById(id).CooldownParam.SecondsToUnlock);
					int soft = currency.GetCurrentCurrency(CurrencyType.Soft);
					// With no amount passed, the reward is the row's Reward.
					factory.GiveRewardCommand().Execute();
					Assert.Equal(soft + table[row].Reward, currency.GetCurrentCurrency(CurrencyType.Soft));
				};

				// A fresh game's count is 0, so row 0 applies.
				assertRow(0);
				// One completed quest more than the table has rows: the count stays on its last row.
				for (int i = 0; i < table.Length; i++)
				{
					season.NextSeasonQuest();
				}
				// For example, with three rows, three calls from 0 would reach 3, but
				// SeasonQuestCount reads 2.
				Assert.Equal(table.Length - 1, season.SeasonQuestCount);
				assertRow(table.Length - 1);
			}
		}

		[Fact]
		public void DailyQuestsAreGivenProgressOpenTheRewardBoxAndResetOnANewDay()
		{
			using (var game = new Game())
			{
				var daily = game.Resolve<DailyQuestModel>();
				var currency = game.Resolve<CurrencyModel>();
				var db = game.Resolve<DailyQuestDB>();
				var box = game.State.RewardBox;
				int soft = currency.GetCurrentCurrency(CurrencyType.Soft);

				// Only the fourth generator is on, so exactly one quest is made, the WatchAds one.
				daily.GeneratorIsActive = new[] { false, false, false, true };
				DailyQuest quest = daily.GetDailyQuests().Single();
				Assert.Equal(DailyActivity.WatchAds, quest.ActivityType);
				Assert.Equal(db.GetTemplateByActivity(DailyActivity.WatchAds).Description, quest.Name);
				// The stored last update is one day before UpdateTime.
				Assert.Equal(daily.UpdateTime.AddDays(-1), game.State.LastDailyQuestUpdate);
				Assert.Equal(1, box.NeedCompletedQuestsToOpen);

				var ads = game.Resolve<AppodealWrapper>();
				// Three videos complete the quest; before each one it still can't be passed, and
				// the 0.4 s wait runs frames so each video counts before the next check.
				for (int i = 0; i < 3; i++)
				{
					Assert.False(daily.DailyQuestCanBePassed(quest));
					Assert.True(ads.ShowVideo());
					GameStart.Wait(0.4f);
				}
				Assert.True(daily.DailyQuestCanBePassed(quest));

				// Passing pays quest.Soft and takes the quest off the list.
				daily.PassDailyQuest(quest);
				Assert.Equal(soft + quest.Soft, currency.GetCurrentCurrency(CurrencyType.Soft));
				Assert.Empty(daily.GetDailyQuests());
				Assert.True(daily.CanGetReward);
				// The box opened by one completed quest pays db.SoftByDailyQuests and then can't
				// be claimed again.
				daily.GetReward();
				Assert.Equal(soft + quest.Soft + db.SoftByDailyQuests, currency.GetCurrentCurrency(CurrencyType.Soft));
				Assert.False(daily.CanGetReward);
				// The history keeps three days, the last being today's opened box.
				Assert.Equal(new[] { false, false, true }, box.CompletedHistory);

				// The next day: the last update lies a day further back when the game starts.
				game.State.LastDailyQuestUpdate = game.State.LastDailyQuestUpdate.AddDays(-1);
				// The earlier update time has to reach the new start, so there the last update
				// lies more than a day back and a new day begins.
				game.Restart();
				// Resolved again, since the old references belong to the game before the restart.
				daily = game.Resolve<DailyQuestModel>();
				box = game.State.RewardBox;
				Assert.Equal(DailyActivity.WatchAds, daily.GetDailyQuests().Single().ActivityType);
				// The new day's quest starts with no progress.
				Assert.Equal(0, daily.GetDailyQuests().Single().AddedItemsPool.Sum(x => x.Quantity));
				Assert.Equal(DailyQuestRewardSoftBoxState.InProgress, box.SoftState);
				Assert.Equal(0, box.CompletedQuests);
				Assert.Equal(1, box.NeedCompletedQuestsToOpen);
				// The history shifts by one day: false,false,true becomes false,true,false, as the
				// oldest entry drops and the new day starts unopened.
				Assert.Equal(new[] { false, true, false }, box.CompletedHistory);
			}
		}

		[Fact]
		public void UnclaimedDailyQuestStaysOverTheResetAndCountsForTheNewBox()
		{
			using (var game = new Game())
			{
				var daily = game.Resolve<DailyQuestModel>();
				daily.GeneratorIsActive = new[] { false, false, false, true };
				var ads = game.Resolve<AppodealWrapper>();
				for (int i = 0; i < 3; i++)
				{
					// Three videos complete the quest, but it is never passed.
					ads.ShowVideo();
					GameStart.Wait(0.4f);
				}

				game.State.LastDailyQuestUpdate = game.State.LastDailyQuestUpdate.AddDays(-1);
				game.Restart();
				daily = game.Resolve<DailyQuestModel>();
				DailyQuest quest = daily.GetDailyQuests().Single();
				// The unclaimed quest stays across the reset with its progress of 3.
				Assert.Equal(3, quest.AddedItemsPool.Sum(x => x.Quantity));
				// The new box starts empty and gives no reward yet.
				Assert.Equal(0, game.State.RewardBox.CompletedQuests);
				Assert.False(daily.CanGetReward);

				// Claimed after the reset, it counts once, and the new box opens.
				daily.PassDailyQuest(quest);
				// This one completion meets the one the box needs, so the reward can be taken.
				Assert.Equal(1, game.State.RewardBox.CompletedQuests);
				Assert.True(daily.CanGetReward);
			}
		}

		[Fact]
		public void SeasonGeneratorGivesAQuestFromAnNpcThatCanGiveOne()
		{
			using (var game = new Game())
			{
				var season = game.Resolve<SeasonQuestsManager>();
				var db = game.Resolve<SeasonQuestsDB>();
				season.IsActivated = true;

				SeasonQuest quest = game.State.SeasonQuestState.CurrentSeasonQuest;
				// Single: the database has exactly one season quest.
				SeasonQuest template = db.AllSeasonQuests.Single().Quest;
				Assert.Equal(template.Id, quest.Id);
				// The giver is an NPC flagged as able to generate season quests.
				Assert.Contains(game.Resolve<NpcDB>().Npces, npc => npc.ID == quest.InteractiveObjectID && npc.CanGenerateSeasonQuest);
				DateTime now = DateTime.UtcNow;
				Assert.InRange(season.LastUpdate, now.AddDays(-1), now);
				// LastUpdate lies within the past day and falls on the database's update hour and
				// minute.
				Assert.Equal(new TimeSpan(db.UpdateHour, db.UpdateMinute, 0), season.LastUpdate.TimeOfDay);

				Assert.Equal(template.FirstTitle, game.Resolve<QuestsModel>().GetQuestById(quest.Id).QuestTitle);
				Assert.Contains(game.Resolve<MessagesModel>().Messages, message => message.Text == template.FirstMessage);

				Game.ContinueDialogue(Game.FirstLine);
				Game.TapNpc(quest.InteractiveObjectID);
				// Tapping the giver opens the first line of the quest's dialog, after which the
				// quest's message is gone.
				Game.ContinueDialogue(template.Dialog[0]);
				Assert.DoesNotContain(game.Resolve<MessagesModel>().Messages, message => message.Id == quest.Id);
			}
		}

		[Fact]
		public void SeasonGeneratorWaitsForTheNextUpdateOnceTodaysQuestWasGiven()
		{
			using (var game = new Game())
			{
				var season = game.Resolve<SeasonQuestsManager>();
				// An update one hour ago means today's quest was already given, so none comes.
				season.LastUpdate = DateTime.UtcNow.AddHours(-1);
				season.IsActivated = true;
				Assert.Null(game.State.SeasonQuestState.CurrentSeasonQuest);

				// More than a day back, the next start gives a quest.
				season.LastUpdate = DateTime.UtcNow.AddDays(-1).AddHours(-1);
				game.Restart();
				Assert.NotNull(game.State.SeasonQuestState.CurrentSeasonQuest);
				Assert.Empty(EngineHost.Exceptions);
			}
		}

		[Fact]
		public void ReminderScenarioEndsWhenTheItemItAsksForIsBought()
		{
			using (var game = new Game())
			{
				// No scenario of the game uses ActivateReminder yet: the test brings one of its own.
				const string scenario = "Reminder_BuyCameraCharge";
				var trade = game.Resolve<TradeModel>();
				// Loads Data/Reminder_BuyCameraCharge.json into the scenario templates and starts
				// it as the runner starts the game's own scenarios.
				game.StartOwnScenario(scenario);
				GameStart.RunFrames(2);
				Assert.Equal("State 2", Save(game, scenario).SavedStateName);

				// Buying another item leaves the scenario waiting at State 2, even 1.5 s later.
				Assert.True(trade.TryBuy("SickleCharge", 1, false, false));
				GameStart.Wait(1.5f);
				Assert.Equal("State 2", Save(game, scenario).SavedStateName);

				// Buying the asked-for item ends the scenario, so its save is gone.
				Assert.True(trade.TryBuy("CameraCharge", 1, false, false));
				GameStart.RunFrames(2);
				Assert.Null(Save(game, scenario));
				Assert.Empty(EngineHost.Exceptions);
			}
		}

		[Fact]
		public void ReminderFiresAfterItsTimerUnlessItsConditionIsMetFirst()
		{
			using (var game = new Game())
			{
				var factory = game.Resolve<ReminderFactory>();
				// The test shows the timer in seconds: nothing at 0.5 s, one showing by 1.5 s.
				var action = new ActivateReminder { ReminderType = ReminderType.BuyItem, ReminderTimer = 1, ItemName = "CameraCharge" };

				BaseReminder slow = factory.CreateReminder(action.ReminderType, action);
				int shown = 0;
				slow.ShowReminder += () => shown++;
				// Handlers are attached before Initialize.
				slow.Initialize(action);
				GameStart.Wait(0.5f);
				Assert.Equal(0, shown);
				GameStart.Wait(1);
				Assert.Equal(1, shown);

				BaseReminder quick = factory.CreateReminder(action.ReminderType, action);
				bool met = false;
				shown = 0;
				quick.ShowReminder += () => shown++;
				quick.ConditionFullfiled += () => met = true;
				quick.Initialize(action);
				// Buying before the timer runs out raises ConditionFullfiled, and ShowReminder
				// never fires, even after the timer's time has passed.
				game.Resolve<TradeModel>().TryBuy("CameraCharge", 1, false, false);
				GameStart.Wait(1.5f);
				Assert.True(met);
				Assert.Equal(0, shown);
			}
		}
	}
}
