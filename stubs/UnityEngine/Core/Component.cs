// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour and ScriptableObject.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectValue;

		public GameObject gameObject
		{
			get { return gameObjectValue; }
		}

		public Transform transform
		{
			get { return ReferenceEquals(gameObjectValue, null) ? null : gameObjectValue.transform; }
		}

		public override string name
		{
			get { return ReferenceEquals(gameObjectValue, null) ? base.name : gameObjectValue.name; }
			set
			{
				if (ReferenceEquals(gameObjectValue, null))
				{
					base.name = value;
				}
				else
				{
					gameObjectValue.name = value;
				}
			}
		}

		public string tag
		{
			get { return gameObjectValue.tag; }
			set { gameObjectValue.tag = value; }
		}

		public bool CompareTag(string tag)
		{
			return gameObjectValue.CompareTag(tag);
		}

		public T GetComponent<T>()
		{
			return gameObjectValue.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return gameObjectValue.GetComponent(type);
		}

		public Component GetComponent(string type)
		{
			return gameObjectValue.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return gameObjectValue.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObjectValue.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return gameObjectValue.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return gameObjectValue.GetComponentsInChildren<T>(includeInactive);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			return gameObjectValue.GetComponentsInChildren(type, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return gameObjectValue.GetComponentInParent<T>();
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value)
				{
					return;
				}
				enabledValue = value;
				EngineHost.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return enabledValue && !destroyed && !ReferenceEquals(gameObjectValue, null) && gameObjectValue.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		// Life-cycle state kept by the engine loop.
		internal bool awoken;
		internal bool onEnableCalled;
		internal bool started;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutines.Start(this, routine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Coroutines.Stop(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			Coroutines.Stop(this, routine);
		}

		public void StopAllCoroutines()
		{
			Coroutines.StopAll(this);
		}

		public void Invoke(string methodName, float time)
		{
			Invoker.Add(this, methodName, time, -1f);
		}

		/// <summary>
		/// A repeatRate of zero or less makes this a single call in this stub, the same as Invoke;
		/// Unity rejects a repeat rate that small.
		/// </summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Invoker.Add(this, methodName, time, repeatRate);
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = CreateUnawakened(type);
			EngineHost.AwakeScriptableObject(so);
			return so;
		}

		internal static ScriptableObject CreateUnawakened(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = "";
			return so;
		}
	}
}
