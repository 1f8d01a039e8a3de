/*
 * Runs callbacks immediately while the app is active and holds them while it is paused. On resume,
 * AppResumed fires first, then the held actions run in arrival order. The pause flag changes only
 * in OnApplicationPause, which Unity calls on the component that Init creates.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

namespace DRARITEC.VK
{
	internal class MessageQueue : MonoBehaviour
	{
		private static Queue<Action> _actions = new Queue<Action>();
		private static bool _appPaused;

        public static void Init()
        {
            var obj = new GameObject("MessageQueue");
            obj.AddComponent<MessageQueue>();
            GameObject.DontDestroyOnLoad(obj);
        }

		public static void Enqueue(Action action)
		{
			if (!_appPaused)
			{
				action();
			}
			else
			{
				_actions.Enqueue(action);
			}
		}

		public void OnApplicationPause(bool paused)
		{
            _appPaused = paused;
            Debug.Log("[VK] App " + (_appPaused ? "paused" : "resumed"));
	
            if (!_appPaused)
			{
                AppResumed?.Invoke();

				while (_actions.Any())
				{
					var action = _actions.Dequeue();
					action();
				}
			}
	
		}

        public static event Action AppResumed;
	}
}
