using System;
using System.IO;
using System.Linq;
using DRARITEC.Patrol.Commands;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Notifications;
using DRARITEC.Patrol.Server;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.UI;
using Newtonsoft.Json.Linq;
using Patrol.Host;
using UnityEngine;
using Xunit;

namespace Patrol.Tests
{
	/// <summary>
	/// Tests in one xUnit collection never run in parallel, and the economy tests share this
	/// collection. The tests rely on that because they use static hosts and one of them changes the
	/// process-wide TZ variable.
	/// </summary>
	[Collection("Game")]
	public class BackAndSyncTests
	{
		/// <summary>
		/// These are paths as they appear in the screen dump. The (Clone) suffix marks panels
		/// instantiated from a prefab, and Rating ends in a slash so that child names are appended
		/// directly.
		/// </summary>
		const string Inventory = "GuiRoot/Camera/Inventory(Clone)";
		const string Bank = "GuiRoot/Camera/Bank(Clone)";
		const string Rating = "GuiRoot/Camera/UserRating(Clone)/";

		[Fact]
		public void BackClosesTheOpenWindowThenQuitsAndTheGameIsSaved()
		{
			using (var game = new Game())
			{
				// The 7 gained coins make the live soft balance differ from the starting profile,
				// so the final save check passes only if a save was written after the gain.
				var currency = game.Resolve<CurrencyModel>();
				currency.GainCurrency(7, CurrencyType.Soft);
				game.Resolve<IGuiRoot>().Show(GuiPanelID.Inventory);
				GameStart.RunFrames(1);
				Game.Click(Inventory + "/BankButton");
				Assert.Contains(Bank + "/CloseButton", GameStart.Screen());

				// Stacked windows close one at a time, the last opened first.
				Assert.True(Game.Execute("back"));
				Assert.DoesNotContain(Bank, GameStart.Screen());
				Assert.Contains(Inventory + "/CloseButton", GameStart.Screen());
				Assert.True(Game.Execute("back"));
				Assert.DoesNotContain(Inventory, GameStart.Screen());

				// With no window left, back returns false instead of closing anything, and the
				// saved soft balance afterwards matches the live one.
				Assert.False(Game.Execute("back"));
				Assert.Equal(currency.GetCurrentCurrency(CurrencyType.Soft), (int)game.SavedState()["CurrencyState"]["CurrencySoft"]);
			}
		}

		[Fact]
		public void VersionZeroSaveWithoutAPediaTypeLoadsAndIsSavedAtTheCurrentVersion()
		{
			using (var game = new Game())
			{
				// Quitting first writes the fresh profile's save, which SavedState returns as a
				// JObject to reshape.
				GameStart.Quit();
				// The fresh profile's save as version 0 wrote it: no version nor later fields, lists
				// wrapped in "$values", the shops' older fields, and a pedia without a type name.
				JObject save = game.SavedState();
				save.Remove("JSonVersion");
				save.Remove("VKRewardReceived");
				foreach (JObject shop in save["ShopStates"])
				{
					shop["CompleteDateTime"] = shop["NextRefreshDateTime"];
					shop["InProgress"] = false;
					shop.Remove("NextRefreshDateTime");
				}
				// Json.NET writes an array with preserved references as an object holding it under
				// $values, so the shops list is wrapped the same way.
				save["ShopStates"] = new JObject { ["$values"] = save["ShopStates"] };
				// 1234 is a marker: seeing it after boot and again in the next save shows the
				// rewritten file was loaded and carried forward.
				save["CurrencyState"]["CurrencySoft"] = 1234;
				// This guards the premise that the current save already has no type name on Pedia.
				Assert.Null(save["Pedia"]["$type"]);
				// The save is stored as a JSON string under GameState inside the PlayerPrefs file,
				// so it is serialised twice, once by save.ToString() and again as a string value.
				File.WriteAllText(Path.Combine(game.DataPath, "PlayerPrefs.json"), new JObject { ["GameState"] = save.ToString() }.ToString());

				GameStart.Boot(game.DataPath);
				GameStart.Wait(2.5f);
				Assert.Equal(1234, game.Resolve<CurrencyModel>().GetCurrentCurrency(CurrencyType.Soft));

				GameStart.Quit();
				JObject saved = game.SavedState();
				// After the second quit the save carries the target version, so the old file was
				// brought up to date rather than rewritten as it was.
				Assert.Equal(GameStateActualizer.TargetJsonVersion, (int)saved["JSonVersion"]);
				Assert.Equal(1234, (int)saved["CurrencyState"]["CurrencySoft"]);
			}
		}

		[Fact]
		public void RatingPromptAfterAPassedQuestOpensTheStoreOrTheMailAndShowsOnce()
		{
			using (var game = new Game())
			{
				// passQuest gives each quest a new id (Q_Letter0, Q_Letter1 and so on) because
				// quest is read and then incremented. Adding and then removing the quest is what
				// counts as passing it here, and one frame lets the prompt appear.
				var factory = new CommandsFactory();
				int quest = 0;
				Action passQuest = () =>
				{
					string id = "Q_Letter" + quest++;
					factory.AddTextQuestCommand(id, "A letter", "Read the letter.", InteractiveObjectID.NPC_Alyonka).Execute();
					factory.RemoveQuestCommand(id).Execute();
					GameStart.RunFrames(1);
				};

				passQuest();
				Assert.Contains(Rating + "ReviewPopup/Text label=\"SCRIPTABLE_TEXTDB_TEXT_RATING_REVIEW\"", GameStart.Screen());
				Game.Click(Rating + "ReviewPopup/ConfirmButton");
				Assert.Contains(Rating + "StorePopup/Text label=\"SCRIPTABLE_TEXTDB_TEXT_RATING_STORE\"", GameStart.Screen());
				Game.Click(Rating + "StorePopup/ConfirmButton");
				// Exactly one URL has been opened, by the store popup's confirm.
				Assert.Equal(new[] { "market://details?id=com.example.game" }, EngineHost.OpenedUrls);
				Assert.DoesNotContain(Rating + "StorePopup", GameStart.Screen());

				passQuest();
				Assert.DoesNotContain(Rating + "ReviewPopup", GameStart.Screen());

				// A player who has not been asked yet answers No and is offered the feedback mail.
				PlayerPrefs.DeleteKey("ReviewShow");
				passQuest();
				Game.Click(Rating + "ReviewPopup/CancelButton");
				Assert.Contains(Rating + "FeedbackPopup/Text label=\"SCRIPTABLE_TEXTDB_TEXT_RATING_FEEDBACK\"", GameStart.Screen());
				Game.Click(Rating + "FeedbackPopup/ConfirmButton");
				// Last() is used because the store link from the first answer is still in the
				// list.
				Assert.Equal("mailto:support@studio.example", EngineHost.OpenedUrls.Last());
			}
		}

		[Fact]
		public void UpgradePushDueInTheQuietHoursOfTheLocalZoneMovesToTenInTheMorning()
		{
			// The old TZ value is kept so the finally block can restore it. TimeZoneInfo caches
			// the local zone, so ClearCachedData follows each change for the new value to be read.
			string zone = Environment.GetEnvironmentVariable("TZ");
			Environment.SetEnvironmentVariable("TZ", "Asia/Novosibirsk");
			TimeZoneInfo.ClearCachedData();
			try
			{
				using (var game = new Game())
				{
					var upgrades = game.Resolve<LocationUpgradesModel>();
					game.Resolve<IPlayerItemsModel>().Inventory.Add("Plant_Dandelion_1", 3);
					upgrades.StartLocationUpgrade(LocationUpgradeID.UP_Attic_Attic);
					// The upgrade ends at 22:30 local time (UTC+7), 15:30 UTC; the restart schedules it anew.
					DateTime end = DateTime.UtcNow.Date.AddDays(2).AddHours(15).AddMinutes(30);
					// Overwriting CompleteDateTime on the stored state fixes the end at 15:30 UTC
					// two days ahead, whatever the upgrade's real duration.
					upgrades.GetLocationUpgradeStates().Single(s => s.ID == LocationUpgradeID.UP_Attic_Attic).CompleteDateTime = end;
					game.Restart(2.5f);

					string message = Localization.Get(game.Resolve<NotificationsDB>().UpgradeNotification);
					// Assert.Single with a predicate needs exactly one scheduled push with the
					// upgrade text, so a duplicate left from before the restart would fail.
					var push = Assert.Single(AndroidDevice.Notifications.Scheduled, n => n.Message == message);
					// 22:30 local falls in the quiet hours, so the push moves to 10:00 local the
					// next day, which is 03:00 UTC. With end on day D at 15:30 UTC, the expected
					// time is D+1 at 03:00.
					Assert.Equal(end.Date.AddDays(1).AddHours(3), push.Time.Value);
				}
			}
			finally
			{
				// Restoring in finally keeps a failing assertion from leaving later tests in the
				// collection on UTC+7.
				Environment.SetEnvironmentVariable("TZ", zone);
				TimeZoneInfo.ClearCachedData();
			}
		}

		[Fact]
		public void ProfileWithAnIdTheServerDoesNotHoldSignsUpAgainAndItsCurrencySyncs()
		{
			using (var game = new Game())
			{
				GameStart.Quit();
				// The planted server id is saved to disk before the next boot reads it.
				PlayerPrefs.SetString("ServerID", "5f0000000000000000000000");
				PlayerPrefs.Save();

				GameStart.Boot(game.DataPath);
				Game.WaitFor(() => GameServerStandIn.FindUser(SharedState.UserId) != null
					&& GameServerStandIn.FindUser(SharedState.UserId).LastSessionTime != default(DateTime), 35);
				string id = SharedState.UserId;
				// An id different from the planted one shows the client signed up anew instead of
				// keeping an id the server did not hold.
				Assert.NotEqual("5f0000000000000000000000", id);

				var currency = game.Resolve<CurrencyModel>();
				currency.GainCurrency(5, CurrencyType.Soft);
				int soft = currency.GetCurrentCurrency(CurrencyType.Soft);
				// The live balance after gaining 5 is what the server's copy must reach within 3.
				Game.WaitFor(() => GameServerStandIn.FindUser(id).Currency != null && GameServerStandIn.FindUser(id).Currency.Soft == soft, 3);
			}
		}
	}
}
