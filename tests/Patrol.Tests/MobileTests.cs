using System;
using System.IO;
using System.Linq;
using DarkTonic.MasterAudio;
using DRARITEC.AppodealAds;
using DRARITEC.Patrol.Commands;
using DRARITEC.Patrol.Data.Definition.Quest;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.Server;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.VK;
using Patrol.Host;
using UnityEngine;
using Xunit;

namespace Patrol.Tests
{
	/// <summary>
	/// The HUD's phone and its tabs, on a save past the tutorial.
	/// </summary>
	[Collection("Game")]
	public class MobileTests
	{
		const string Hud = "GuiRoot/Camera/HUD(Clone)/";
		const string Phone = "GuiRoot/Camera/Mobile(Clone)/";
		const string AuthorizeVk = "GuiRoot/Camera/AuthorizeVk(Clone)/";

		/// <summary>
		/// Screen lines are a path, optionally followed by a space and its label or "[button]". A
		/// line matches only if it is the path itself or starts with the path and a space. So Phone
		/// + "Quests" is false when only the tab's children are printed, unlike a plain Contains.
		/// </summary>
		static bool Shows(string path)
		{
			return GameStart.Screen().Split('\n').Any(line => line == path || line.StartsWith(path + " "));
		}

		static void OpenTab(string button)
		{
			// The phone is closed on a fresh boot, so each tab is reached through the HUD button
			// first.
			Game.Click(Hud + "MobileButton");
			Game.Click(Phone + "Main/" + button);
		}

		static int Currency(Game game, CurrencyType type)
		{
			return game.Resolve<CurrencyModel>().GetCurrentCurrency(type);
		}

		[Fact]
		public void QuestLogListsAQuestAndMarksIt()
		{
			using (var game = Game.PastTutorial())
			{
				var quests = game.Resolve<QuestsModel>();
				quests.AddNewTextQuest("TalkToGirls", "Talk", "Talk to the girls", InteractiveObjectID.NPC_Attic_Book, false);

				OpenTab("QuestsButton");
				string item = Phone + "Quests/MobileQuests(Clone)/Scroll/Table/QuestItem(Clone)/";
				Assert.True(Shows(item + "Name label=\"Talk\""));
				Game.Click(item + "MarkButton");
				// Marking goes to the quest model at once; no save or restart is needed.
				Assert.Equal("TalkToGirls", quests.GetMarkedQuest().Id);

				Game.Click(Phone + "Quests/BackButton");
				Assert.True(Shows(Phone + "Main/QuestsButton"));
				// Back returns to the phone's main screen and removes the Quests panel itself.
				Assert.False(Shows(Phone + "Quests"));
				Assert.Empty(EngineHost.Exceptions);
			}
		}

		[Fact]
		public void ReadingAMessageClearsItsBadge()
		{
			using (var game = Game.PastTutorial())
			{
				new AddMessageToPlayer(new Message("Hello", "NPC_Attic_Book", RecencyStatus.New, "Hello there")).Execute();
				// A new message puts a Messages mark on the HUD's phone button before the phone is
				// even opened.
				Assert.True(Shows(Hud + "MobileButton/Messages"));

				Game.Click(Hud + "MobileButton");
				Assert.True(Shows(Phone + "Main/MessagesButton/Badge"));
				Game.Click(Phone + "Main/MessagesButton");
				Assert.True(Shows(Phone + "Messages/MobileMessages(Clone)/Table/1/Text label=\"Hello there\""));
				// Opening the list is enough to clear the HUD mark; leaving it clears the main
				// screen's badge and the model's new flag too.
				Assert.False(Shows(Hud + "MobileButton/Messages"));

				Game.Click(Phone + "Messages/BackButton");
				Assert.False(Shows(Phone + "Main/MessagesButton/Badge"));
				Assert.False(game.Resolve<MessagesModel>().HasNewData);
			}
		}

		[Fact]
		public void DailyQuestPassedFromItsRowPaysAndFillsTheChestWhichOpensOnlyWhenFull()
		{
			using (var game = Game.PastTutorial())
			{
				var daily = game.Resolve<DailyQuestModel>();
				// Only the fourth generator is on, so GetDailyQuests yields exactly one quest,
				// which Single checks.
				daily.GeneratorIsActive = new[] { false, false, false, true };
				var quest = daily.GetDailyQuests().Single();
				for (int i = 0; i < 3; i++)
				{
					// Each of the three ad videos gets 0.4 s of frames to finish before the next
					// one is asked for.
					Assert.True(game.Resolve<AppodealWrapper>().ShowVideo());
					GameStart.Wait(0.4f);
				}

				OpenTab("DailyQuestsButton");
				string view = Phone + "DailyQuests/MobileDailyQuests(Clone)/";
				Assert.True(Shows(view + "Chest/Progress/Label label=\"0/1\""));
				Assert.False(Shows(view + "Chest/OpenButton"));
				int soft = Currency(game, CurrencyType.Soft);
				// The chest shows 0/1, so GetReward here pays nothing.
				daily.GetReward();
				Assert.Equal(soft, Currency(game, CurrencyType.Soft));

				// Passing pays the quest's own coins, removes its row and fills the chest to 1/1,
				// so the chest can be opened.
				Game.Click(view + "Table/DailyQuestItem(Clone)/Done/PassButton");
				Assert.Equal(soft + quest.Soft, Currency(game, CurrencyType.Soft));
				Assert.False(Shows(view + "Table/DailyQuestItem(Clone)"));
				Assert.True(daily.CanGetReward);

				Game.Click(view + "Chest/OpenButton");
				// Opening the chest adds the database's SoftByDailyQuests on top of the quest's
				// coins and marks Day3 on the calendar.
				Assert.Equal(soft + quest.Soft + game.Resolve<DailyQuestDB>().SoftByDailyQuests, Currency(game, CurrencyType.Soft));
				Assert.False(Shows(view + "Chest/OpenButton"));
				Assert.True(Shows(view + "Calendar/Day3/Star"));
			}
		}

		[Fact]
		public void MusicSwitchInTheOptionsStopsTheMusicAndIsSaved()
		{
			using (var game = Game.PastTutorial())
			{
				OpenTab("OptionsButton");
				Game.Click(Phone + "Options/MobileOptions(Clone)/MusicButton");
				// Only the playlist is muted; the master level stays at 1, so sound effects keep
				// playing.
				Assert.Equal(0f, MasterAudio.PlaylistMasterVolume);
				Assert.Equal(1f, MasterAudio.MasterVolumeLevel);

				game.Restart();
				// After a restart the switch is read back from the saved state, and the playlist
				// comes up muted again.
				Assert.False(game.Resolve<ISaveController>().GameState.IsMusicEnabled);
				Assert.Equal(0f, MasterAudio.PlaylistMasterVolume);
			}
		}

		[Fact]
		public void VkLoginFromTheOptionsPaysOnceAndLogoutSignsOut()
		{
			using (var game = Game.PastTutorial())
			{
				var vk = game.Resolve<IVKMediation>();
				string options = Phone + "Options/MobileOptions(Clone)/";
				int hard = Currency(game, CurrencyType.Hard);
				OpenTab("OptionsButton");
				Game.Click(options + "LoginButton");
				// The first login goes through the AuthorizeVk window and pays 100 crystals.
				Game.Click(AuthorizeVk + "Window/JoinButton");
				Assert.True(vk.LoggedIn);
				Assert.Equal(hard + 100, Currency(game, CurrencyType.Hard));
				Assert.True(Shows(options + "Name label=\"Local Player\""));

				Game.Click(options + "LogoutButton");
				Assert.False(vk.LoggedIn);
				// Logging out also clears the device's VK login, not just the game's.
				Assert.False(AndroidDevice.VK.LoggedIn);
				Assert.False(Shows(options + "LogoutButton"));

				// The second login skips the AuthorizeVk window and pays nothing more: crystals
				// stay at hard + 100.
				Game.Click(options + "LoginButton");
				Assert.True(vk.LoggedIn);
				Assert.False(Shows(AuthorizeVk + "Window"));
				Assert.Equal(hard + 100, Currency(game, CurrencyType.Hard));
			}
		}

		[Fact]
		public void FriendsTabListsTheFriendsAndSendsAnInvite()
		{
			using (var game = Game.PastTutorial())
			{
				OpenTab("FriendsButton");
				Game.Click(AuthorizeVk + "Window/JoinButton");
				string row = Phone + "Friends/View/Invite/Scroll/Rows/Row1/";
				Assert.True(Shows(row + "Slot1/Name label=\"First Friend\""));
				Assert.True(Shows(row + "Slot2/Name label=\"Second Friend\""));
				// Row1 holds both friends and no Row2 is printed, so exactly two friends are
				// listed.
				Assert.False(Shows(Phone + "Friends/View/Invite/Scroll/Rows/Row2/Slot1"));

				Game.Click(row + "Slot1/InviteButton");
				// The invite tapped on Slot1 is the only one the device records, and its key is
				// "1002".
				Assert.Equal("1002", AndroidDevice.VK.Invites.Single().Key);
				Assert.Contains("label=\"" + Localization.Get("SCRIPTABLE_TEXTDB_TEXT_INVITATIONSENTSUCCESS") + "\"", GameStart.Screen());
				Assert.Empty(EngineHost.Exceptions);
			}
		}

		[Fact]
		public void TokenRequestedOnOneProfileBringsItsSaveToAnotherAndAWrongTokenIsRefused()
		{
			using (var game = Game.PastTutorial())
			{
				string token = Phone + "Options/MobileOptions(Clone)/Token/";
				// The first profile is registered with the server before it can hand its save on.
				Game.WaitFor(() => GameServerStandIn.FindUser(SharedState.UserId) != null
					&& GameServerStandIn.FindUser(SharedState.UserId).LastSessionTime != default(DateTime), 40);
				// Extra coins make this profile's save differ from a fresh one, so the later
				// comparison shows whose save was loaded.
				game.Resolve<CurrencyModel>().GainCurrency(1234, CurrencyType.Soft);
				int soft = Currency(game, CurrencyType.Soft);
				OpenTab("OptionsButton");
				Game.Click(token + "RequestButton");
				Game.WaitFor(() => Shows(token + "Window"), 5);
				var input = GameObject.Find(token + "Window/Input").GetComponent<UIInput>();
				string code = input.value;
				// The requested token appears in the window's input as a six-character code.
				Assert.Equal(6, code.Length);
				Game.Click(token + "Window/OkButton");

				// Another profile on this device: a new player, registered anew.
				GameStart.Quit();
				// Deleting the prefs file makes the next boot a new player on the same device.
				File.Delete(Path.Combine(game.DataPath, "PlayerPrefs.json"));
				GameStart.Boot(game.DataPath);
				GameStart.Wait(2.5f);
				// WritePastTutorial edits PlayerPrefs.json, so the new profile first boots and
				// quits to write one.
				GameStart.Quit();
				game.WritePastTutorial();
				GameStart.Boot(game.DataPath);
				Game.WaitFor(() => SharedState.UserAuthorized, 30);
				Assert.NotEqual(soft, Currency(game, CurrencyType.Soft));

				OpenTab("OptionsButton");
				Game.Click(token + "SendButton");
				Game.Execute("type " + token + "Window/Input WRONG1");
				Game.Click(token + "Window/OkButton");
				// A wrong code shows the load error and keeps the game running.
				Game.WaitFor(() => GameStart.Screen().Contains("label=\"Ошибка загрузки сохранения.\""), 5);
				Assert.False(EngineHost.QuitRequested);

				Game.Click(token + "SendButton");
				Game.Execute("type " + token + "Window/Input " + code);
				// Typing into the input also updates its printed label, which is checked before
				// OK.
				Assert.True(Shows(token + "Window/Input/Label label=\"" + code + "\""));
				Game.Click(token + "Window/OkButton");
				// The right code makes the game ask to quit. The boot after it loads the first
				// profile's save and its coins.
				Game.WaitFor(() => EngineHost.QuitRequested, 5);

				GameStart.Boot(game.DataPath);
				GameStart.Wait(1);
				Assert.Equal(soft, Currency(game, CurrencyType.Soft));
			}
		}
	}
}
