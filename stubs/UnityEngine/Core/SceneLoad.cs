// Stand-in for the Unity engine: loading a scene's objects, then waking them in the project's
// script execution order, as the engine does when a scene opens.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		static List<MonoBehaviour> deferredWakes;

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
