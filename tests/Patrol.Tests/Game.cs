using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using DRARITEC.Patrol;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.QuestScenarios;
using DRARITEC.Patrol.UI;
using DRARITEC.Patrol.UserInput.TouchHandler;
using DRARITEC.Patrol.UserInput.TouchProcessor;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Patrol.Host;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using Xunit;

namespace Patrol.Tests
{
	/// <summary>
	/// The game started through the host's own start on a fresh profile in a folder of its own;
	/// tests that use it run one at a time (the engine is one per process).
	/// </summary>
	public sealed class Game : IDisposable
	{
		public const string Dialogue = "GuiRoot/Camera/Dialogue";
		public const string FirstLine = "Hi! You're the new girl, aren't you? The bus won't come for ages - come over here!";

		public string DataPath { get; } = Path.Combine(Path.GetTempPath(), "patrol-test-" + Guid.NewGuid().ToString("N"));

		/// <summary>
		/// Starts the game and waits that long once _Start has loaded: the fresh device asks for the
		/// storage permission first, which the player allows as the host's ok command does.
		/// </summary>
		public Game(float seconds = 2.5f) : this(true, seconds)
		{
		}

		Game(bool start, float seconds)
		{
			// The tests run from their build folder, which may lie outside the source tree.
			EngineHost.ResourcesRoot = SourceResources();
			AndroidDevice.Reset();
			if (!start)
			{
				return;
			}
			GameStart.Boot(DataPath);
			GameStart.Execute("ok", TextWriter.Null);
			for (int i = 0; i < 120 && UnityEngine.Object.FindObjectOfType<GameMain>() == null; i++)
			{
				GameStart.RunFrames(1);
			}
			GameStart.Wait(seconds);
		}

		/// <summary>
		/// A fresh device and profile; the test starts the game with GameStart.Boot(DataPath).
		/// </summary>
		public static Game NotStarted()
		{
			return new Game(false, 0);
		}

		static string SourceResources([CallerFilePath] string file = "")
		{
			return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", "..", "002_DRARITEC", "Resources"));
		}

		/// <summary>
		/// A file of the tests' own data (tests/Patrol.Tests/Data).
		/// </summary>
		public static string DataFile(string name, [CallerFilePath] string file = "")
		{
			return Path.Combine(Path.GetDirectoryName(file), "Data", name);
		}

		/// <summary>
		/// A scenario the test brings (tests/Patrol.Tests/Data), started as the runner starts the game's own.
		/// </summary>
		public void StartOwnScenario(string scenario)
		{
			var template = ScriptableObject.CreateInstance<FsmTemplate>();
			JsonConvert.PopulateObject(File.ReadAllText(DataFile(scenario + ".json")), template.fsm);
			((System.Collections.Generic.List<FsmTemplate>)typeof(QuestScenarioFiles).GetField("_fsmTemplates", BindingFlags.NonPublic | BindingFlags.Instance)
				.GetValue(Resolve<IQuestScenarioFiles>())).Add(template);
			Resolve<QuestScenarioRunner>().ScenarioSendsStartAnotherEvent(scenario);
		}

		/// <summary>
		/// A start from a save with the tutorial done and every HUD control given.
		/// </summary>
		public static Game PastTutorial()
		{
			var game = new Game();
			GameStart.Quit();
			game.WritePastTutorial();
			GameStart.Boot(game.DataPath);
			GameStart.Wait(2);
			return game;
		}

		public T Resolve<T>()
		{
			return SceneObject.Builder.Resolve<T>();
		}

		/// <summary>
		/// The game state as the game holds it now.
		/// </summary>
		public GameState State
		{
			get { return Resolve<ISaveController>().GameState; }
		}

		string PrefsFile
		{
			get { return Path.Combine(DataPath, "PlayerPrefs.json"); }
		}

		/// <summary>
		/// The game state as the last save left it in the player's data.
		/// </summary>
		public JObject SavedState()
		{
			var prefs = JObject.Parse(File.ReadAllText(PrefsFile));
			return JObject.Parse((string)prefs["GameState"]);
		}

		/// <summary>
		/// The player's save with the tutorial done and every HUD control given.
		/// </summary>
		public void WritePastTutorial()
		{
			var prefs = JObject.Parse(File.ReadAllText(PrefsFile));
			var state = JObject.Parse((string)prefs["GameState"]);
			state["ScenarioSaves"] = new JObject();
			state["IsTutorialEnabled"] = false;
			foreach (var control in ((JObject)state["GuiControlsState"]).Properties())
			{
				control.Value = control.Name != "DebugControls" && control.Name != "SkipTutorialButton";
			}
			prefs["GameState"] = state.ToString(Formatting.None);
			File.WriteAllText(PrefsFile, prefs.ToString());
		}

		public void Restart(float seconds = 2)
		{
			GameStart.Quit();
			GameStart.Boot(DataPath);
			GameStart.Wait(seconds);
		}

		public void OpenShop(string showcaseID)
		{
			// As Shop2DController does when its shop keeper is tapped.
			var root = Resolve<IGuiRoot>();
			root.StringTemp = showcaseID;
			root.Show(GuiPanelID.Shop2D);
			GameStart.RunFrames(1);
		}

		/// <summary>
		/// Runs a command line as the host's console does: it answers nothing and no script throws.
		/// False once the game has quit.
		/// </summary>
		public static bool Execute(string line)
		{
			var output = new StringWriter();
			bool running = GameStart.Execute(line, output);
			Assert.Equal(string.Empty, output.ToString());
			Assert.Empty(EngineHost.Exceptions);
			return running;
		}

		public static void Click(string path)
		{
			Execute("click " + path);
		}

		/// <summary>
		/// Runs frames until the condition holds, failing after that many seconds of them.
		/// </summary>
		public static void WaitFor(Func<bool> condition, float seconds = 10)
		{
			for (int frames = 0; !condition(); frames++)
			{
				Assert.True(frames * GameStart.FrameTime < seconds, "timed out");
				GameStart.RunFrames(1);
			}
		}

		// A dialogue types its text out; its Continue button shows once the whole line is there.
		// NpcMessage holds what others say, PcMessage what the player's character says.
		public static void ContinueDialogue(string text, string panel = "NpcMessage")
		{
			string path = Dialogue + "/" + panel;
			WaitFor(() => GameStart.Screen().Contains(path + "/ContinueButton"));
			Assert.Contains(path + "/Message label=\"" + text + "\"", GameStart.Screen());
			Click(path + "/ContinueButton");
		}

		// The NPC as a location scene holds it (scenes are not written here), tapped by the player
		// standing next to it.
		public static void TapNpc(InteractiveObjectID id)
		{
			var npc = new GameObject(id.ToString());
			npc.SetActive(false);
			var tap = npc.AddComponent<ActionTapProcessor>();
			var component = npc.AddComponent<Npc>();
			typeof(InteractiveObject).GetField("_id", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, id);
			typeof(InteractiveObject).GetField("_actionTapProcessor", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, tap);
			npc.SetActive(true);
			GameStart.RunFrames(1);
			tap.ProcessTap(TapType.Tap);
			GameStart.RunFrames(1);
		}

		/// <summary>
		/// Sets a field the type or one of its bases declares, public or not.
		/// </summary>
		public static void Set(object target, string field, object value)
		{
			FieldInfo info = null;
			for (Type type = target.GetType(); info == null && type != null; type = type.BaseType)
			{
				info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			info.SetValue(target, value);
		}

		public void Dispose()
		{
			EngineHost.Reset();
			if (Directory.Exists(DataPath))
			{
				Directory.Delete(DataPath, true);
			}
		}
	}

	[CollectionDefinition("Game", DisableParallelization = true)]
	public class GameCollection
	{
	}
}
