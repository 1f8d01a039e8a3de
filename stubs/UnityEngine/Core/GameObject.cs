// Stand-in for the Unity engine: UnityEngine.GameObject, an object with a transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		// False for prefab templates loaded from Resources: not part of the scene, no life cycle.
		internal bool inScene;
		Transform transformValue;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			tag = "Untagged";
			transformValue = new Transform();
			transformValue.gameObjectValue = this;
			components.Add(transformValue);
			if (inScene)
			{
				EngineHost.AddSceneObject(this);
			}
		}

		public Transform transform
		{
			get { return transformValue; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		/// <summary>
		/// Any string is accepted in this stub; Unity throws a UnityException when the tag is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag { get; set; }

		/// <summary>
		/// Any int is accepted in this stub; Unity limits layers to 0 through 31 and logs an error
		/// for other values.
		/// </summary>
		public int layer { get; set; }

		/// <summary>
		/// Only the strings are compared in this stub; Unity also reports an error for a tag that
		/// is not defined.
		/// </summary>
		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public bool activeSelf
		{
			get { return activeSelfValue; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!inScene || destroyed)
				{
					return false;
				}
				for (Transform t = transformValue; !ReferenceEquals(t, null); t = t.parentValue)
				{
					if (!t.gameObjectValue.activeSelfValue)
					{
						return false;
					}
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value || destroyed)
			{
				return;
			}
			bool was = activeInHierarchy;
			activeSelfValue = value;
			EngineHost.ActiveChanged(this, was);
		}

		// Components

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			// Components named by [RequireComponent] are added first, as the engine does.
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type required in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
				{
					if (required != null && !required.IsAbstract && GetComponent(required) == null)
					{
						AddComponent(required);
					}
				}
			}
			Component c = AddComponentQuiet(componentType);
			EngineHost.ComponentAdded(c);
			return c;
		}

		// Creates and attaches a component without running its life cycle (used by the loader and Instantiate).
		internal Component AddComponentQuiet(Type componentType)
		{
			if (componentType == typeof(Transform) || componentType.IsSubclassOf(typeof(Transform)))
			{
				if (componentType == transformValue.GetType())
				{
					return transformValue;
				}
				Transform replaced = (Transform)Activator.CreateInstance(componentType, true);
				replaced.CopyPoseFrom(transformValue);
				replaced.gameObjectValue = this;
				components[0] = replaced;
				transformValue = replaced;
				return replaced;
			}
			Component c = (Component)EngineHost.CreateComponentInstance(componentType, this);
			components.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			object c = GetComponent(typeof(T));
			return c == null ? default(T) : (T)c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type))
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
			{
				if (!c.destroyed && c is T)
				{
					list.Add((T)(object)c);
				}
			}
			return list.ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			CollectOwn(type, list);
			return list.ToArray();
		}

		internal void CollectOwn(Type type, List<Component> into)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c))
				{
					into.Add(c);
				}
			}
		}

		internal void CollectInChildren(Type type, bool includeInactive, List<Component> into)
		{
			if (!includeInactive && !activeSelfValue)
			{
				return;
			}
			CollectOwn(type, into);
			foreach (Transform child in transformValue.children)
			{
				child.gameObjectValue.CollectInChildren(type, includeInactive, into);
			}
		}

		bool CountsAsActive(bool includeInactive)
		{
			// Prefab templates are searched by their own active flags.
			return includeInactive || (inScene ? activeInHierarchy : activeSelfValue);
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			object c = GetComponentInChildren(typeof(T), includeInactive);
			return c == null ? default(T) : (T)c;
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			if (!CountsAsActive(includeInactive))
			{
				return null;
			}
			List<Component> list = new List<Component>();
			CollectInChildren(type, includeInactive, list);
			return list.Count > 0 ? list[0] : null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			Component[] found = GetComponentsInChildren(typeof(T), includeInactive);
			T[] result = new T[found.Length];
			for (int i = 0; i < found.Length; i++)
			{
				result[i] = (T)(object)found[i];
			}
			return result;
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			if (CountsAsActive(includeInactive))
			{
				CollectInChildren(type, includeInactive, list);
			}
			return list.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			object c = GetComponentInParent(typeof(T));
			return c == null ? default(T) : (T)c;
		}

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = transformValue; !ReferenceEquals(t, null); t = t.parentValue)
			{
				if (!t.gameObjectValue.CountsAsActive(false))
				{
					continue;
				}
				Component c = t.gameObjectValue.GetComponent(type);
				if (!ReferenceEquals(c, null))
				{
					return c;
				}
			}
			return null;
		}

		// Messages

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed)
				{
					received |= Messages.Send(c, methodName, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		// Finding

		public static GameObject Find(string name)
		{
			return EngineHost.FindByPath(name);
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
		/// a UnityException.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in EngineHost.SceneObjectsSnapshot())
			{
				if (go.tag == tag && go.activeInHierarchy)
				{
					list.Add(go);
				}
			}
			return list.ToArray();
		}
	}
}
