using System;
using System.IO;
using System.Runtime.CompilerServices;
using DRARITEC.Patrol;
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

		public T Resolve<T>()
		{
			return SceneObject.Builder.Resolve<T>();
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
