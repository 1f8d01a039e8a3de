/*
 * Drives the game's VK sign-in, local notifications, rewarded videos and music through their
 * models and through clicks on the rendered screen. After each action it checks both the game's
 * own state and what AndroidDevice recorded. Each test opens a Game in a using block, so the game
 * ends with the test. Tests that change host-wide settings (network reachability, application
 * pause, storage permission) restore them in finally blocks, so later tests in the "Game"
 * collection, which xUnit runs one at a time, start from the defaults. The helpers keep repeated
 * set-up and lookups in one place.
 */
using System;
using System.IO;
using System.Linq;
using DarkTonic.MasterAudio;
using AppodealAds.Unity.Api;
using DRARITEC.Audio;
using DRARITEC.Patrol.Advertising;
using DRARITEC.Patrol.Data.Definition.Quest;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.Notifications;
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.SceneManagement;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.VK;
using DRARITEC.VK;
using Patrol.Host;
using UnityEngine;
using Xunit;

namespace Patrol.Tests
{
	/// <summary>
	/// The game's outside services as the game uses them: VK sign-in, local notifications, rewarded
	/// video and music.
	/// </summary>
	[Collection("Game")]
	public class ServiceTests
	{
		/// <summary>
		/// Path prefix of the join dialog's instance under the GUI camera; "(Clone)" is the name
		/// Unity gives an instantiated prefab. Game.Click and GameStart.Screen both take paths
		/// built on this prefix.
		/// </summary>
		const string AuthorizeVk = "GuiRoot/Camera/AuthorizeVk(Clone)/";
		/// <summary>
		/// Group id expected in AndroidDevice.VK.Groups after JoinPatrolGroup, so it must match the
		/// id the game sends.
		/// </summary>
		const int PatrolGroupId = 131738248;

		/// <summary>
		/// Current hard currency balance; tests read it before and after an action and compare the
		/// difference.
		/// </summary>
		static int Hard(Game game)
		{
			return game.Resolve<CurrencyModel>().GetCurrentCurrency(CurrencyType.Hard);
		}

		/// <summary>
		/// Joined with one space; assertions compare the result with "Local Player".
		/// </summary>
		static string FullName(PlayerInfo user)
		{
			return user.FirstName + " " + user.LastName;
		}

		// VK: the options screen's login button asks through the join dialog the first time.

		[Fact]
		public void VkLoginThroughTheJoinDialogBringsTheUserAndFriendsAndPaysTheLoginReward()
		{
			using (var game = new Game())
			{
				var vk = game.Resolve<IVKMediation>();
				int hard = Hard(game);

				vk.StartLogin();
				// StartLogin only opens the dialog; one frame must run so the dialog exists before
				// its JoinButton is clicked.
				GameStart.RunFrames(1);
				Game.Click(AuthorizeVk + "Window/JoinButton");

				// Sign-in is checked on both sides: the device's VK session and the game's
				// mediation view of it.
				Assert.True(AndroidDevice.VK.LoggedIn);
				Assert.True(vk.LoggedIn);
				Assert.Equal("Local Player", FullName(vk.GetCurrentUser()));
				// Friends come back in this order, as ids 1002 and 1003.
				Assert.Equal(new[] { "1002", "1003" }, vk.GetFriendsToInvite().Select(f => f.Id));
				// The first login pays exactly 100 hard currency, and VKRewardReceived is set
				// alongside it.
				Assert.Equal(hard + 100, Hard(game));
				var state = game.Resolve<ISaveController>().GameState;
				// The device user's id is saved into the game state.
				Assert.Equal("1001", state.LastVKUserIdUsed);
				Assert.True(state.VKRewardReceived);
				// Once login finishes, the dialog is gone from the screen and no exception was
				// recorded.
				Assert.DoesNotContain(AuthorizeVk, GameStart.Screen());
				Assert.Empty(EngineHost.Exceptions);
			}
		}

		[Fact]
		public void VkUsersAvatarIsDownloadedOnceAndThenComesFromTheCache()
		{
			using (var game = new Game())
			{
				Directory.CreateDirectory(game.DataPath);
				string photo = Path.Combine(game.DataPath, "photo_1001.png");
				// A blank 50x50 texture is saved as PNG, so the downloaded texture's width can be
				// checked against 50.
				File.WriteAllBytes(photo, new Texture2D(50, 50).EncodeToPNG());
				AndroidDevice.VK.CurrentUser.Photo50 = "file://" + photo;
				var vk = game.Resolve<IVKMediation>();
				vk.StartLogin();
				GameStart.RunFrames(1);
				Game.Click(AuthorizeVk + "Window/JoinButton");
				string url = vk.GetCurrentUser().AvatarUrl;
				var downloader = game.Resolve<AvatarDownloader>();
				int downloaded = 0;
				// Counts every AvatarDownloaded raise and checks the URL and texture width each
				// time.
				downloader.AvatarDownloaded += (from, texture) =>
				{
					Assert.Equal(url, from);
					Assert.Equal(50, texture.width);
					downloaded++;
				};

				// As the options screen asks for it.
				downloader.DownloadAvatar(url);
				// 0.2 s of play time lets the download finish before the count is read.
				GameStart.Wait(0.2f);
				Assert.Equal(1, downloaded);
				Assert.NotNull(game.Resolve<AvatarCache>().TryToFindInCache(url));

				// With the file deleted, the second raise can only come from AvatarCache, which
				// shows the first download was stored there.
				File.Delete(photo);
				downloader.DownloadAvatar(url);
				GameStart.Wait(0.2f);
				Assert.Equal(2, downloaded);
			}
		}

		[Fact]
		public void VkLoginIsCancelledByTheJoinDialogsCloseButtonAndWithoutNetwork()
		{
			using (var game = new Game())
			{
				var vk = game.Resolve<IVKMediation>();
				int hard = Hard(game);
				int cancelled = 0;
				vk.LoginCancelled += () => cancelled++;

				vk.StartLogin();
				GameStart.RunFrames(1);
				// First pass: the dialog's close button cancels the login and closes the dialog.
				Game.Click(AuthorizeVk + "Window/CancelButton");
				Assert.Equal(1, cancelled);
				Assert.DoesNotContain(AuthorizeVk, GameStart.Screen());

				// Second pass: with no network, even JoinButton ends in LoginCancelled and the
				// no-connection alert. The finally restores LAN reachability so later tests have
				// network.
				EngineHost.InternetReachability = NetworkReachability.NotReachable;
				try
				{
					vk.StartLogin();
					GameStart.RunFrames(1);
					Game.Click(AuthorizeVk + "Window/JoinButton");
					GameStart.RunFrames(1);
				}
				finally
				{
					EngineHost.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				}
				// The close button and the offline join each count as one cancellation: 2 in
				// total.
				Assert.Equal(2, cancelled);
				Assert.Contains("label=\"" + Localization.Get("SCRIPTABLE_TEXTDB_TEXT_ALERT_NOCONNECTION") + "\"", GameStart.Screen());

				// Neither attempt signs in, pays the reward or marks it as received.
				Assert.False(AndroidDevice.VK.LoggedIn);
				Assert.False(vk.LoggedIn);
				Assert.Equal(hard, Hard(game));
				Assert.False(game.Resolve<ISaveController>().GameState.VKRewardReceived);
			}
		}

		[Fact]
		public void VkLogoutClearsTheSessionAndTheNextLoginSkipsTheDialogWithoutASecondReward()
		{
			using (var game = new Game())
			{
				var vk = game.Resolve<IVKMediation>();
				vk.StartLogin();
				GameStart.RunFrames(1);
				Game.Click(AuthorizeVk + "Window/JoinButton");
				// Read after the first reward was paid, so an equal balance at the end means no
				// second payment.
				int hard = Hard(game);
				// After login a PlayerPrefs entry named VK_Player exists; Logout must remove it.
				Assert.True(PlayerPrefs.HasKey("VK_Player"));

				// Logout must clear the device session, the game's user and friends, the saved
				// user id and the PlayerPrefs key.
				vk.Logout();

				Assert.False(AndroidDevice.VK.LoggedIn);
				Assert.False(vk.LoggedIn);
				Assert.Null(vk.GetCurrentUser());
				Assert.Null(vk.GetFriendsToInvite());
				Assert.Null(game.Resolve<ISaveController>().GameState.LastVKUserIdUsed);
				Assert.False(PlayerPrefs.HasKey("VK_Player"));

				// The second StartLogin opens no dialog and is signed in after one frame, yet the
				// hard balance stays as it was.
				vk.StartLogin();
				GameStart.RunFrames(1);
				Assert.DoesNotContain(AuthorizeVk, GameStart.Screen());
				Assert.True(vk.LoggedIn);
				Assert.Equal("Local Player", FullName(vk.GetCurrentUser()));
				Assert.Equal(hard, Hard(game));
			}
		}

		[Fact]
		public void VkSessionCarriesOverARestart()
		{
			using (var game = new Game())
			{
				var vk = game.Resolve<IVKMediation>();
				vk.StartLogin();
				GameStart.RunFrames(1);
				Game.Click(AuthorizeVk + "Window/JoinButton");
				// The mediation is resolved again after Restart, so the checks see the instance
				// from the new start.
				game.Restart(2.5f);

				vk = game.Resolve<IVKMediation>();
				Assert.True(vk.LoggedIn);
				Assert.Equal("Local Player", FullName(vk.GetCurrentUser()));
				// Both friends, 1002 and 1003, are loaded again after the restart.
				Assert.Equal(2, vk.GetFriendsToInvite().Count());
				Assert.Equal("1001", game.Resolve<ISaveController>().GameState.LastVKUserIdUsed);
				Assert.DoesNotContain(AuthorizeVk, GameStart.Screen());
			}
		}

		[Fact]
		public void VkInviteReachesTheFriendAndJoiningTheGroupIsAnsweredAfterThePause()
		{
			using (var game = new Game())
			{
				var vk = game.Resolve<IVKMediation>();
				vk.StartLogin();
				GameStart.RunFrames(1);
				Game.Click(AuthorizeVk + "Window/JoinButton");
				int invited = 0, inviteFailed = 0, joined = 0;
				vk.InviteSucceeded += () => invited++;
				vk.InviteFailed += () => inviteFailed++;
				vk.PatrolGroupJoined += () => joined++;

				// InviteSucceeded is raised before SendInvite returns, so the count can be checked
				// straight after the call.
				vk.SendInvite("1002");
				Assert.Equal(1, invited);
				Assert.Equal("1002", AndroidDevice.VK.Invites.Single().Key);

				// Someone who is not a friend cannot be invited.
				vk.SendInvite("2000");
				// Id 2000 is not among the friends, so InviteFailed fires and the device still
				// holds only one invite.
				Assert.Equal(1, inviteFailed);
				Assert.Single(AndroidDevice.VK.Invites);

				// An answer that comes while the game is in the background is handled on its return.
				EngineHost.RaiseApplicationPause(true);
				try
				{
					// While paused, the device records the join but the game has not handled the
					// answer: JoinedPatrolGroup stays false and PatrolGroupJoined is not raised.
					vk.JoinPatrolGroup();
					Assert.Contains(PatrolGroupId, AndroidDevice.VK.Groups);
					Assert.False(vk.JoinedPatrolGroup);
				}
				finally
				{
					// Resuming in finally keeps a failed assertion from leaving the host paused.
					// The answer is handled on resume, so joined becomes 1.
					EngineHost.RaiseApplicationPause(false);
				}
				Assert.Equal(1, joined);
				Assert.True(vk.JoinedPatrolGroup);
			}
		}

		[Fact]
		public void VkRequestsFailWithTheAuthorizationErrorWhileSignedOut()
		{
			using (var game = new Game())
			{
				var vk = game.Resolve<IVKMediation>();
				int inviteFailed = 0, joinFailed = 0, friendsReceived = 0;
				vk.InviteFailed += () => inviteFailed++;
				vk.PatrolGroupFailed += () => joinFailed++;
				vk.FriendsReceived += () => friendsReceived++;

				// The SDK is asked directly first: while signed out, the request has already
				// finished, unsuccessfully, with the authorization error code.
				var request = game.Resolve<IVKSdk>().RequestFriends();
				Assert.True(request.Finished);
				Assert.False(request.Success);
				Assert.Equal(VKSdkStandIn.AuthorizationError, request.Error.ErrorCode);

				// The mediation's three requests then fail the same way: no FriendsReceived and
				// null friends, one InviteFailed with no invite recorded, and one
				// PatrolGroupFailed.
				vk.RequestFriends();
				vk.SendInvite("1002");
				vk.JoinPatrolGroup();

				Assert.Equal(0, friendsReceived);
				Assert.Null(vk.GetFriendsToInvite());
				Assert.Equal(1, inviteFailed);
				Assert.Empty(AndroidDevice.VK.Invites);
				Assert.Equal(1, joinFailed);
				Assert.False(vk.JoinedPatrolGroup);
			}
		}

		// Notifications: a waiting quest's end is pushed by the device while the player is away.

		/// <summary>
		/// Adds a waiting quest as the scenarios do; it starts now. Returns its local end time.
		/// </summary>
		static DateTime AddWaitingQuest(Game game, string id, DateTime localEnd)
		{
			// The cooldown is the whole number of seconds from now to localEnd. The cast
			// truncates, so 3600.7 s becomes 3600.
			var cooldown = new CooldownParam { SecondsToUnlock = (int)(localEnd - DateTime.Now).TotalSeconds };
			new AddWaitingQuestCommand(id, "Wait", "Wait for it", InteractiveObjectID.NPC_Attic_Book, cooldown).Execute();
			var added = game.Resolve<QuestsModel>().GetQuestById(id).CooldownParam;
			// The end is rebuilt from the quest as stored (start plus SecondsToUnlock) and
			// converted to local time, so callers match what the model holds rather than the time
			// they asked for.
			return added.TimeQuestStart.AddSeconds(added.SecondsToUnlock).ToLocalTime();
		}

		/// <summary>
		/// The device keeps times to the millisecond.
		/// </summary>
		static LocalNotificationsStandIn.Notification[] PushesAt(DateTime local)
		{
			// Scheduled pushes are compared in UTC. A push matches when it is less than 2 ms away:
			// 1 ms off still matches, 2 ms off does not.
			var utc = local.ToUniversalTime();
			return AndroidDevice.Notifications.Scheduled.Where(n => Math.Abs((n.Time.Value - utc).TotalMilliseconds) < 2).ToArray();
		}

		[Fact]
		public void WaitingQuestIsPushedAtItsEndAndPushedAgainAfterARestart()
		{
			using (var game = new Game())
			{
				// An end at 15:00 tomorrow is not moved, so the push is expected exactly at the
				// quest's end.
				var end = AddWaitingQuest(game, "WaitForBus", DateTime.Today.AddDays(1).AddHours(15));

				// Exactly one push at that time, carrying the localized cooldown message from
				// NotificationsDB.
				var push = Assert.Single(PushesAt(end));
				Assert.Equal(Localization.Get(game.Resolve<NotificationsDB>().QuestCoolDownNotification), push.Message);

				// Another change to the quests schedules it anew, not twice.
				game.Resolve<QuestsModel>().AddNewTextQuest("TalkToGirls", "Talk", "Talk to the girls", InteractiveObjectID.NPC_Attic_Book, false);
				// Adding an unrelated text quest reschedules the pushes; still one push at the end
				// means the old one was replaced.
				Assert.Single(PushesAt(end));

				// A pause and resume cycle must not add a second push either.
				EngineHost.RaiseApplicationPause(true);
				EngineHost.RaiseApplicationPause(false);
				Assert.Single(PushesAt(end));

				// After a restart the schedule is rebuilt from the saved quest and still holds
				// exactly one push.
				game.Restart(1);
				Assert.Single(PushesAt(end));
			}
		}

		[Fact]
		public void PushDueInTheQuietHoursMovesToTenInTheMorning()
		{
			using (var game = new Game())
			{
				var tomorrow = DateTime.Today.AddDays(1);
				var late = AddWaitingQuest(game, "Late", tomorrow.AddHours(23).AddMinutes(30));
				var early = AddWaitingQuest(game, "Early", tomorrow.AddHours(7).AddMinutes(5));
				var evening = AddWaitingQuest(game, "Evening", tomorrow.AddHours(21).AddMinutes(30));

				// 23:30 moves to 10:00 the following day, 07:05 moves to 10:00 the same day, and
				// 21:30 stays. Each expected time keeps the seconds field of its end, so an end of
				// 07:04:59 is expected at 10:00:59.
				Assert.Single(PushesAt(late.Date.AddDays(1).AddHours(10).AddSeconds(late.Second)));
				Assert.Single(PushesAt(early.Date.AddHours(10).AddSeconds(early.Second)));
				Assert.Single(PushesAt(evening));
			}
		}

		// Ads: the billboard offers a rewarded video.

		static AdsBillboard PlaceBillboard()
		{
			// Built inactive and activated only after both indicators are assigned, because Unity
			// runs the component's start-up code on activation and that code needs the indicators
			// set.
			var billboard = new GameObject("AdsBillboard");
			billboard.SetActive(false);
			var component = billboard.AddComponent<AdsBillboard>();
			component.AvailableIndicator = new GameObject("Available");
			component.NonAvailableIndicator = new GameObject("NotAvailable");
			billboard.SetActive(true);
			return component;
		}

		[Fact]
		public void RewardedVideoOnTheBillboardGivesThreeHardCurrency()
		{
			using (var game = new Game())
			{
				// Grants storage permission for this test; the finally resets it, since the next
				// test shows that without it no video plays.
				UniAndroidPermission.RequestPremission(AndroidPermission.WRITE_EXTERNAL_STORAGE);
				try
				{
					var billboard = PlaceBillboard();
					// One frame lets the billboard set its indicators before AvailableIndicator is
					// read.
					GameStart.RunFrames(1);
					Assert.True(billboard.AvailableIndicator.activeSelf);
					int hard = Hard(game);
					int shown = Appodeal.ShownVideosCount;

					billboard.ShowVideo();
					GameStart.RunFrames(1);

					// One more video shown and 3 hard currency paid for it.
					Assert.Equal(shown + 1, Appodeal.ShownVideosCount);
					Assert.Equal(hard + 3, Hard(game));
				}
				finally
				{
					UniAndroidPermission.Reset();
				}
			}
		}

		[Fact]
		public void NoVideoIsShownOrPaidWithoutStoragePermissionOrAfterThreeInAPeriod()
		{
			using (var game = new Game())
			{
				// Resets first, so the billboard starts without storage permission.
				UniAndroidPermission.Reset();
				var billboard = PlaceBillboard();
				GameStart.RunFrames(1);
				int shown = Appodeal.ShownVideosCount;
				int hard = Hard(game);

				billboard.ShowVideo();
				GameStart.RunFrames(1);
				// Without permission nothing is shown or paid, and the unavailable text key
				// appears on screen.
				Assert.Equal(shown, Appodeal.ShownVideosCount);
				Assert.Equal(hard, Hard(game));
				Assert.Contains("SCRIPTABLE_TEXTDB_TEXT_ADSBILLBOARDFUNCUNAVAILABLE", GameStart.Screen());

				UniAndroidPermission.RequestPremission(AndroidPermission.WRITE_EXTERNAL_STORAGE);
				try
				{
					for (int i = 0; i < 3; i++)
					{
						billboard.ShowVideo();
						GameStart.RunFrames(1);
					}
					// Three videos at 3 each give +9, after which the billboard switches to its
					// unavailable indicator.
					Assert.Equal(hard + 9, Hard(game));
					Assert.False(billboard.AvailableIndicator.activeSelf);
					Assert.True(billboard.NonAvailableIndicator.activeSelf);

					billboard.ShowVideo();
					GameStart.RunFrames(1);
					// A fourth attempt shows no video (still shown + 3), pays nothing and shows
					// the wait-for-load text.
					Assert.Equal(shown + 3, Appodeal.ShownVideosCount);
					Assert.Equal(hard + 9, Hard(game));
					Assert.Contains("SCRIPTABLE_TEXTDB_TEXT_ADSBILLBOARDWAITFORVIDEOLOAD", GameStart.Screen());
				}
				finally
				{
					UniAndroidPermission.Reset();
				}
			}
		}

		[Fact]
		public void WatchedVideosCompleteTheDailyWatchAdsQuestWhichPaysItsSoftCurrency()
		{
			using (var game = new Game())
			{
				var daily = game.Resolve<DailyQuestModel>();
				// GeneratorIsActive is set so the daily list holds the WatchAds quest that Single
				// picks.
				daily.GeneratorIsActive = new[] { false, false, false, true };
				var quest = daily.GetDailyQuests().Single(q => q.ActivityType == DailyActivity.WatchAds);
				UniAndroidPermission.RequestPremission(AndroidPermission.WRITE_EXTERNAL_STORAGE);
				try
				{
					var billboard = PlaceBillboard();
					GameStart.RunFrames(1);
					for (int i = 0; i < 3; i++)
					{
						billboard.ShowVideo();
						// Each video is followed by 0.4 s of play time rather than one frame.
						GameStart.Wait(0.4f);
					}
				}
				finally
				{
					UniAndroidPermission.Reset();
				}
				Assert.True(daily.DailyQuestCanBePassed(quest));

				var currency = game.Resolve<CurrencyModel>();
				int soft = currency.GetCurrentCurrency(CurrencyType.Soft);
				daily.PassDailyQuest(quest);
				// Passing the quest pays the template's Soft amount and removes the quest from the
				// daily list.
				Assert.Equal(soft + game.Resolve<DailyQuestDB>().GetTemplateByActivity(DailyActivity.WatchAds).Soft, currency.GetCurrentCurrency(CurrencyType.Soft));
				Assert.DoesNotContain(quest, daily.GetDailyQuests());
			}
		}

		// Music: each location starts its playlist and ambient sound after the scene change.

		[Fact]
		public void SceneChangeStartsTheLocationsPlaylistAndAmbientSound()
		{
			using (var game = new Game())
			{
				var scenes = game.Resolve<ISceneManager>();
				scenes.LoadScene(Teleport.TELEPORT_CITY);
				// Two seconds of play time run before the checks, so the scene load and audio
				// start have finished.
				GameStart.Wait(2);
				Assert.Equal(Teleport.TELEPORT_CITY, scenes.CurrentScene);
				Assert.Equal("City", MasterAudio.ActivePlaylistName);
				Assert.True(Sound.Cars.IsPlaying());
				Assert.False(Sound.Forest.IsPlaying());

				// Moving to the park switches the playlist to Park and stops the city's Cars
				// ambient sound.
				scenes.LoadScene(Teleport.TELEPORT_PARK);
				GameStart.Wait(2);
				Assert.Equal("Park", MasterAudio.ActivePlaylistName);
				Assert.True(Sound.Park.IsPlaying());
				Assert.False(Sound.Cars.IsPlaying());
			}
		}

		[Fact]
		public void MusicSwitchedOffStaysOffAfterASceneChange()
		{
			using (var game = new Game())
			{
				var music = game.Resolve<MusicController>();
				// One switch turns music off: the playlist master volume drops to 0 and
				// IsMusicEnabled is saved as false.
				music.SwitchMusicEnabled();
				Assert.Equal(0f, MasterAudio.PlaylistMasterVolume);
				Assert.False(game.Resolve<ISaveController>().GameState.IsMusicEnabled);

				game.Resolve<ISceneManager>().LoadScene(Teleport.TELEPORT_CITY);
				GameStart.Wait(2);
				// After the scene change the playlist volume is still 0 while the overall master
				// volume stays 1, so only music is muted.
				Assert.Equal(0f, MasterAudio.PlaylistMasterVolume);
				Assert.Equal(1f, MasterAudio.MasterVolumeLevel);
			}
		}
	}
}
