// Stand-in for the Unity engine: loading a scene's objects (the prefabs of Resources/<scene name>),
// then waking them in the project's script execution order, as the engine does when a scene opens.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		static List<MonoBehaviour> deferredWakes;

		// The project's script execution order (the host sets it); unset, every script is order 0.
		public static Func<MonoBehaviour, int> ScriptExecutionOrder { get; set; }

		// Opens the first scene at once, as the engine does at start.
		public static void LoadFirstScene(string sceneName)
		{
			SceneManagement.SceneManager.LoadScene(sceneName, SceneManagement.LoadSceneMode.Single);
			SceneManagement.SceneManager.ProcessPendingLoads();
		}

		// Makes the objects of Resources/<scene name>/*.prefab.json, in name order, then wakes them.
		internal static void CreateSceneObjects(string sceneName)
		{
			BeginSceneLoad();
			foreach (GameObject prefab in Resources.LoadAll<GameObject>(sceneName).OrderBy(p => p.name, StringComparer.Ordinal))
			{
				Object.Instantiate(prefab).name = prefab.name;
			}
			EndSceneLoad(ScriptExecutionOrder ?? (mb => 0));
		}

		// Objects made from now on exist (GameObject.Find sees them) but do not wake yet.
		public static void BeginSceneLoad()
		{
			deferredWakes = new List<MonoBehaviour>();
		}

		// Wakes what was made since BeginSceneLoad, lowest order first, in creation order within one.
		public static void EndSceneLoad(Func<MonoBehaviour, int> executionOrder)
		{
			List<MonoBehaviour> waiting = deferredWakes;
			deferredWakes = null;
			foreach (MonoBehaviour mb in waiting.OrderBy(executionOrder).ToList())
			{
				if (mb.gameObjectValue.activeInHierarchy)
				{
					Wake(mb);
				}
			}
		}

		static bool DeferWake(MonoBehaviour mb)
		{
			if (deferredWakes == null)
			{
				return false;
			}
			if (!deferredWakes.Contains(mb))
			{
				deferredWakes.Add(mb);
			}
			return true;
		}
	}
}
