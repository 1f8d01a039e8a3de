using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using DRARITEC.Patrol;
using DRARITEC.Patrol.Server;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Patrol.Host
{
	/// <summary>
	/// The engine's part of the start: opens the first scene (Resources/Start), whose objects the
	/// engine stand-in makes from the scene's prefabs and wakes in the scene's execution order (plain
	/// behaviours, then GameMain, then the scene objects that GameMain's container builds up), points
	/// the game server at its stand-in once _Start has loaded, runs the frames and takes the player's
	/// commands. The host program and the tests both start the game here.
	/// </summary>
	public static class GameStart
	{
		public const float FrameTime = 1f / 60f;

		// The game's timers read the device clock, so a run of frames takes as long on it as in
		// game time.
		static readonly Stopwatch clock = new Stopwatch();
		static int serverPort;

		public static void Boot(string dataPath)
		{
			EngineHost.Reset();
			EngineHost.PersistentDataPath = dataPath;
			// The device keeps its state (VK session, granted permissions, scheduled notifications)
			// across a restart.
			AndroidDevice.Install();
			EngineHost.ScriptExecutionOrder = WakeOrder;
			serverPort = 0;
			SceneManager.sceneLoaded += PointAtGameServer;
			EngineHost.LoadFirstScene("Start");
		}

		// The game server stand-in listens at the port the scene's TaskManager is set to (its _ip is
		// 127.0.0.1), or at the free port it took if another process holds that one; Start stops the
		// one a previous Boot started. Its records are kept beside the player's data.
		static void PointAtGameServer(Scene scene, LoadSceneMode mode)
		{
			if (scene.name != "_Start")
			{
				return;
			}
			FieldInfo port = typeof(TaskManager).GetField("_port", BindingFlags.NonPublic | BindingFlags.Instance);
			foreach (TaskManager taskManager in UnityEngine.Object.FindObjectsOfType<TaskManager>())
			{
				if (serverPort == 0)
				{
					serverPort = GameServerStandIn.Start((int)port.GetValue(taskManager), Path.Combine(Application.persistentDataPath, "GameServer.json"));
				}
				port.SetValue(taskManager, serverPort);
			}
		}

		static int WakeOrder(MonoBehaviour behaviour)
		{
			if (behaviour is GameMain)
			{
				return 1;
			}
			return behaviour is SceneObject ? 2 : 0;
		}

		public static void RunFrames(int count)
		{
			clock.Restart();
			for (int i = 0; i < count && !EngineHost.QuitRequested; i++)
			{
				EngineHost.RunFrame(FrameTime);
				int ahead = (int)(((i + 1) * FrameTime - clock.Elapsed.TotalSeconds) * 1000);
				if (ahead > 0)
				{
					Thread.Sleep(ahead);
				}
			}
		}

		public static void Wait(float seconds)
		{
			RunFrames(Mathf.CeilToInt(seconds / FrameTime));
		}

		public static void Quit()
		{
			Application.Quit();
		}

		/// <summary>
		/// Runs one command line; false once the game has quit.
		/// </summary>
		public static bool Execute(string line, TextWriter output)
		{
			string[] parts = line.Trim().Split(new[] { ' ' }, 2);
			string argument = parts.Length > 1 ? parts[1].Trim() : string.Empty;
			switch (parts[0])
			{
				case "":
					break;
				case "click":
					GameObject target = GameObject.Find(argument);
					if (target == null || !UICamera.Tap(target))
					{
						output.WriteLine("no active object to click at " + argument);
					}
					RunFrames(1);
					break;
				case "drag":
					// The path may hold spaces; the last two words are the move in pixels.
					string[] drag = argument.Split(' ');
					int words = drag.Length;
					GameObject pressed = words >= 3 ? GameObject.Find(string.Join(" ", drag, 0, words - 2)) : null;
					Vector2 move = pressed == null ? Vector2.zero : new Vector2(float.Parse(drag[words - 2], CultureInfo.InvariantCulture), float.Parse(drag[words - 1], CultureInfo.InvariantCulture));
					if (pressed == null || !UICamera.Press(pressed, new Vector2(UnityEngine.Screen.width * 0.5f, UnityEngine.Screen.height * 0.5f)))
					{
						output.WriteLine("no active object to drag at " + argument);
						break;
					}
					UICamera.Drag(move);
					UICamera.Release();
					RunFrames(1);
					break;
				case "type":
					// The path may hold spaces; the last word is the text, entered as the keyboard does.
					int space = argument.LastIndexOf(' ');
					GameObject field = space > 0 ? GameObject.Find(argument.Substring(0, space)) : null;
					UIInput input = field == null ? null : field.GetComponent<UIInput>();
					if (input == null)
					{
						output.WriteLine("no active input to type into at " + argument);
					}
					else
					{
						input.value = argument.Substring(space + 1);
					}
					RunFrames(1);
					break;
				case "frames":
					RunFrames(int.Parse(argument, CultureInfo.InvariantCulture));
					break;
				case "wait":
					Wait(float.Parse(argument, CultureInfo.InvariantCulture));
					break;
				case "screen":
					output.Write(Screen());
					break;
				case "ok":
					if (AndroidAlertMain.Instance.IsShowing)
					{
						AndroidAlertMain.Instance.PressOk();
					}
					else
					{
						output.WriteLine("no alert shown");
					}
					RunFrames(1);
					break;
				case "back":
					Input.PressForOneFrame(KeyCode.Escape);
					RunFrames(1);
					break;
				case "quit":
					Quit();
					break;
				default:
					output.WriteLine("commands: click <path>, back, drag <path> <dx> <dy>, type <path> <text>, frames <n>, wait <seconds>, screen, ok, quit");
					break;
			}
			return !EngineHost.QuitRequested;
		}

		/// <summary>
		/// The device's alert when one is shown, then the active UI tree: each active object under a
		/// UI camera, with its label text, sprite name and button state.
		/// </summary>
		public static string Screen()
		{
			var text = new StringBuilder();
			AndroidAlertMain alert = AndroidAlertMain.Instance;
			if (alert.IsShowing)
			{
				text.Append("alert title=\"").Append(alert.Title).Append("\" text=\"").Append(alert.Message).Append("\" button=\"").Append(alert.OkButtonText).AppendLine("\" [ok]");
			}
			foreach (GameObject root in EngineHost.AllRootObjects)
			{
				if (root.activeInHierarchy && root.GetComponentInChildren<UICamera>() != null)
				{
					Describe(root.transform, root.name, text);
				}
			}
			return text.ToString();
		}

		static void Describe(Transform node, string path, StringBuilder text)
		{
			text.Append(path);
			UILabel label = node.GetComponent<UILabel>();
			if (label != null && label.enabled)
			{
				text.Append(" label=\"").Append(label.text).Append('"');
			}
			UISprite sprite = node.GetComponent<UISprite>();
			if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName))
			{
				text.Append(" sprite=").Append(sprite.spriteName);
			}
			UIButton button = node.GetComponent<UIButton>();
			if (button != null)
			{
				text.Append(button.isEnabled ? " [button]" : " [button, disabled]");
			}
			text.AppendLine();
			for (int i = 0; i < node.childCount; i++)
			{
				Transform child = node.GetChild(i);
				if (child.gameObject.activeSelf)
				{
					Describe(child, path + "/" + child.name, text);
				}
			}
		}
	}
}
