/*
 * Boots the game from a fresh data path and checks each start stage: the storage-permission alert,
 * the version check when its store page cannot be reached and when it lists a newer version, and
 * the platform set-up of resolution, quality and frame rate. Game.NotStarted leaves booting to the
 * test, which calls GameStart.Boot itself and answers prompts with GameStart.Execute. Tests that
 * redirect EngineHost.Log or replace Device.Instance restore them in finally blocks.
 */
using System;
using System.IO;
using System.Reflection;
using DRARITEC.Multiresolution;
using DRARITEC.Patrol;
using DRARITEC.Patrol.QuestScenarios;
using DRARITEC.Unity.Platform;
using Patrol.Host;
using UnityEngine;
using Xunit;

namespace Patrol.Tests
{
	/// <summary>
	/// The scenes before the game: the permission prompt (Start), the version check (_CheckVersion),
	/// then _Start with the platform set-up.
	/// </summary>
	[Collection("Game")]
	public class StartSceneTests
	{
		const string UpdateWindow = "CheckVersion/Camera/UpdateWindow";

		static bool GameLoaded
		{
			// The game counts as loaded once a GameMain exists in the scene.
			get { return UnityEngine.Object.FindObjectOfType<GameMain>() != null; }
		}

		[Fact]
		public void FirstStartAsksForStorageAndGoesPastTheUnreachableVersionCheckToTheGameAndTheNextStartAsksNothing()
		{
			using (var game = Game.NotStarted())
			{
				var log = new StringWriter();
				EngineHost.Log = log;
				try
				{
					GameStart.Boot(game.DataPath);
					GameStart.RunFrames(1);
					// The first frame shows the permission alert, and the game has not loaded
					// behind it.
					Assert.StartsWith("alert title=\"Внимание!\" text=\"Дайте, пожалуйста, разрешение", GameStart.Screen());
					Assert.False(GameLoaded);

					var output = new StringWriter();
					// "ok" answers the alert, writes nothing back and grants storage permission.
					GameStart.Execute("ok", output);
					Assert.Equal("", output.ToString());
					Assert.True(UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE));
					GameStart.Wait(3);
					// Within 3 s the version check fails to load its page and logs FailedToLoad,
					// yet start-up goes on: no alert, CheckVersion gone, and the tutorial scenario
					// save present.
					Assert.Contains("[Version checker]: FailedToLoad", log.ToString());
					Assert.DoesNotContain("alert", GameStart.Screen());
					Assert.Null(GameObject.Find("CheckVersion"));
					Assert.Contains(game.Resolve<IQuestScenarioSaveModel>().GetAllSaves(), save => save.ScenarioName == "Unlock1_Tutorial");
					Assert.Empty(EngineHost.Exceptions);

					// The next start is a new process: what the device held in memory is gone, its saved
					// state stays.
					GameStart.Quit();
					// Clearing the in-memory permissions repeats a new process; the saved state
					// alone must let the next start skip the alert.
					AndroidDevice.Permissions.Clear();
					GameStart.Boot(game.DataPath);
					GameStart.Wait(1);
					Assert.False(AndroidAlertMain.Instance.IsShowing);
					Assert.True(GameLoaded);
				}
				finally
				{
					EngineHost.Log = Console.Out;
				}
			}
		}

		[Fact]
		public void ANewerVersionInTheStoreShowsTheUpdateWindowWhoseCancelGoesOnToTheGame()
		{
			using (var game = Game.NotStarted())
			{
				// The config folder names the store page, which holds a newer version than ShortVersion.
				string config = Path.Combine(game.DataPath, "config");
				string page = Path.Combine(config, "store.html");
				Directory.CreateDirectory(Path.Combine(config, "CheckVersion"));
				// The version 1.1 is written with spaces around it inside the softwareVersion
				// element; Android.txt points the check at this page.
				File.WriteAllText(page, "<div itemprop=\"softwareVersion\"> 1.1  </div>");
				File.WriteAllText(Path.Combine(config, "CheckVersion", "Android.txt"), "file://" + page);

				GameStart.Boot(game.DataPath);
				var controller = Resources.Load<GameObject>("_CheckVersion/CheckVersion").GetComponent<CheckVersionController>();
				// The prefab's private _configPath is pointed at the local config folder with a
				// trailing slash, so the check reads the files written above.
				typeof(CheckVersionController).GetField("_configPath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(controller, "file://" + config + "/");
				GameStart.Execute("ok", TextWriter.Null);
				GameStart.Wait(1);
				// The update window is up and the game has not loaded yet.
				Assert.Contains(UpdateWindow + "/CancelButton [button]", GameStart.Screen());
				Assert.False(GameLoaded);

				var output = new StringWriter();
				GameStart.Execute("click " + UpdateWindow + "/CancelButton", output);
				GameStart.Wait(1);
				Assert.Equal("", output.ToString());
				Assert.Null(GameObject.Find("CheckVersion"));
				Assert.True(GameLoaded);
				// Cancel goes on to the game without opening any URL.
				Assert.Empty(EngineHost.OpenedUrls);
			}
		}

		[Fact]
		public void TheMultiresolutionSetUpChoosesItsResolutionAtStart()
		{
			using (new Game(1))
			{
				// HD resolution sets constrained UIRoot scaling at a manual height of 720.
				Assert.Equal("HD", MultiresolutionManagerSingleton.Instance.CurrentResolution);
				var root = GameObject.Find("GuiRoot").GetComponent<UIRoot>();
				Assert.Equal(UIRoot.Scaling.Constrained, root.scalingStyle);
				Assert.Equal(720, root.manualHeight);
			}
		}

		// Device reads its table once, when first used; each run here is that first use again.
		static Device DetectDevice()
		{
			// Uses the non-public constructor, default DeviceSettings and the private Init to
			// repeat the first-use read without touching Device.Instance.
			var device = (Device)Activator.CreateInstance(typeof(Device), true);
			typeof(Device).GetProperty("Settings").SetValue(device, new DeviceSettings());
			typeof(Device).GetMethod("Init", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(device, null);
			return device;
		}

		[Fact]
		public void TheDeviceDatabaseShipsAndItsRowForTheDevicesModelSetsTheQualityShadowsAndFrameRate()
		{
			// Kept so the finally can put it back after Instance is replaced.
			Device detected = Device.Instance;
			var log = new StringWriter();
			using (var game = Game.NotStarted())
			{
				EngineHost.Log = log;
				try
				{
					DeviceSettings detectedSettings = DetectDevice().Settings;
					// With no matching database row, defaults hold: the Fastest profile, rendered
					// shadows, and no database log lines.
					Assert.Equal("Fastest", detectedSettings.QualityProfile);
					Assert.Equal(ShadowsType.Rendered, detectedSettings.ShadowsType);
					Assert.DoesNotContain("Device database not loaded", log.ToString());
					Assert.DoesNotContain("from device database", log.ToString());

					string table = Path.Combine(EngineHost.ResourcesRoot, "Config", "Generated", "DeviceDatabase.csv.txt");
					string copy = Path.Combine(game.DataPath, "Resources", "Config", "Generated");
					Directory.CreateDirectory(copy);
					// Copy of the shipped table with one row for PC appended; its MultiBlob and 30
					// are what the checks below expect.
					File.WriteAllText(Path.Combine(copy, "DeviceDatabase.csv.txt"), File.ReadAllText(table) + "PC;false;MultiBlob;Simple;30\n");
					// ResourcesRoot is repointed at the copy so the next read uses it.
					EngineHost.ResourcesRoot = Path.Combine(game.DataPath, "Resources");
					Device device = DetectDevice();
					Assert.Contains("Loaded additional device information from device database", log.ToString());
					Assert.Equal(ShadowsType.MultiBlob, device.Settings.ShadowsType);

					// With the new device as Instance, PlatformInitializer applies quality level 2
					// and a target frame rate of 30.
					typeof(Device).GetProperty("Instance").SetValue(null, device);
					new GameObject("Platform").AddComponent<PlatformInitializer>();
					Assert.Equal(2, QualitySettings.GetQualityLevel());
					Assert.Equal(30, Application.targetFrameRate);
				}
				finally
				{
					typeof(Device).GetProperty("Instance").SetValue(null, detected);
					EngineHost.Log = Console.Out;
				}
			}
		}
	}
}
