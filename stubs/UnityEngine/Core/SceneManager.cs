// Stand-in for the Unity engine: scenes and SceneManager (a scene's objects are the prefabs of
// Resources/<scene name>; the scenes not written there load empty).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	public struct Scene
	{
		readonly string sceneName;
		readonly int index;

		internal Scene(string name, int buildIndex)
		{
			sceneName = name;
			index = buildIndex;
		}

		public string name
		{
			get { return sceneName; }
		}

		public int buildIndex
		{
			get { return index; }
		}
	}

	public static class SceneManager
	{
		sealed class PendingLoad
		{
			public string name;
			public LoadSceneMode mode;
			public AsyncOperation operation;
		}

		static readonly List<PendingLoad> pending = new List<PendingLoad>();
		static readonly Dictionary<string, int> buildIndices = new Dictionary<string, int>();
		static Scene active;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene()
		{
			return active;
		}

		// Scenes get build indices in the order they are first named.
		static Scene Make(string name)
		{
			int index;
			if (!buildIndices.TryGetValue(name, out index))
			{
				index = buildIndices.Count;
				buildIndices[name] = index;
			}
			return new Scene(name, index);
		}

		// As in Unity, the load happens at the start of the next frame.
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			PendingLoad p = new PendingLoad();
			p.name = sceneName;
			p.mode = mode;
			pending.Add(p);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			PendingLoad p = new PendingLoad();
			p.name = sceneName;
			p.mode = LoadSceneMode.Single;
			p.operation = new AsyncOperation();
			pending.Add(p);
			return p.operation;
		}

		internal static void ProcessPendingLoads()
		{
			while (pending.Count > 0)
			{
				PendingLoad p = pending[0];
				pending.RemoveAt(0);
				Load(p.name, p.mode);
				if (p.operation != null)
				{
					p.operation.SetDone();
				}
			}
		}

		static void Load(string sceneName, LoadSceneMode mode)
		{
			Scene scene = Make(sceneName);
			if (mode == LoadSceneMode.Single)
			{
				EngineHost.DestroySceneRoots();
				active = scene;
			}
			EngineHost.CreateSceneObjects(sceneName);
			if (sceneLoaded != null)
			{
				sceneLoaded(scene, mode);
			}
			EngineHost.SendToAll("OnLevelWasLoaded", scene.buildIndex);
		}

		internal static void Clear()
		{
			pending.Clear();
			buildIndices.Clear();
			active = default(Scene);
			sceneLoaded = null;
		}
	}
}
