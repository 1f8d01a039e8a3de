// Stand-in for the Unity engine: scenes and SceneManager (scenes are not written, so a loaded scene is empty).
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

		public string path
		{
			get { return "Assets/Scenes/" + sceneName + ".unity"; }
		}

		public bool isLoaded
		{
			get { return sceneName != null && SceneManager.IsLoaded(sceneName); }
		}

		public bool IsValid()
		{
			return sceneName != null;
		}

		public static bool operator ==(Scene a, Scene b)
		{
			return a.sceneName == b.sceneName;
		}

		public static bool operator !=(Scene a, Scene b)
		{
			return a.sceneName != b.sceneName;
		}

		public override bool Equals(object other)
		{
			return other is Scene && (Scene)other == this;
		}

		public override int GetHashCode()
		{
			return sceneName == null ? 0 : sceneName.GetHashCode();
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

		static readonly List<Scene> loaded = new List<Scene>();
		static readonly List<PendingLoad> pending = new List<PendingLoad>();
		static readonly Dictionary<string, int> buildIndices = new Dictionary<string, int>();
		static Scene active;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static event Action<Scene> sceneUnloaded;

		public static event Action<Scene, Scene> activeSceneChanged;

		public static int sceneCount
		{
			get { return loaded.Count; }
		}

		public static Scene GetActiveScene()
		{
			return active;
		}

		public static Scene GetSceneAt(int index)
		{
			return loaded[index];
		}

		internal static bool IsLoaded(string name)
		{
			return loaded.Exists(s => s.name == name);
		}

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

		// The engine loads a scene at the start of the next frame, as Unity does.
		public static void LoadScene(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			PendingLoad p = new PendingLoad();
			p.name = sceneName;
			p.mode = mode;
			pending.Add(p);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return LoadSceneAsync(sceneName, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			PendingLoad p = new PendingLoad();
			p.name = sceneName;
			p.mode = mode;
			p.operation = new AsyncOperation();
			p.operation.progress = 0.9f;
			pending.Add(p);
			return p.operation;
		}

		internal static void ProcessPendingLoads()
		{
			while (pending.Count > 0)
			{
				PendingLoad p = pending[0];
				if (p.operation != null && !p.operation.allowSceneActivation)
				{
					return;
				}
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
				Scene[] old = loaded.ToArray();
				loaded.Clear();
				foreach (Scene s in old)
				{
					if (sceneUnloaded != null)
					{
						sceneUnloaded(s);
					}
				}
				loaded.Add(scene);
				Scene previous = active;
				active = scene;
				Time.LevelLoaded();
				if (activeSceneChanged != null)
				{
					activeSceneChanged(previous, scene);
				}
			}
			else
			{
				loaded.Add(scene);
			}
			if (sceneLoaded != null)
			{
				sceneLoaded(scene, mode);
			}
			EngineHost.SendToAll("OnLevelWasLoaded", scene.buildIndex);
		}

		// Makes `name` the active, loaded scene (the host's first scene) without destroying anything.
		internal static void SetStartScene(string name)
		{
			Scene scene = Make(name);
			loaded.Clear();
			loaded.Add(scene);
			active = scene;
		}

		internal static void Clear()
		{
			loaded.Clear();
			pending.Clear();
			buildIndices.Clear();
			active = default(Scene);
			sceneLoaded = null;
			sceneUnloaded = null;
			activeSceneChanged = null;
		}
	}
}
