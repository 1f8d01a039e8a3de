// Stand-in for the Unity engine: the engine loop and object registry, driven by the host and the tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		static readonly HashSet<Object> allObjects = new HashSet<Object>(ReferenceEqualityComparer.Instance);
		static readonly List<GameObject> sceneObjects = new List<GameObject>();
		static readonly List<Transform> roots = new List<Transform>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Object> pendingDestroys = new List<Object>();
		static string resourcesRoot;
		/// <summary>
		/// This default is a relative folder in this stub; Unity reports an absolute folder of its
		/// own for each application.
		/// </summary>
		static string persistentDataPath = "./.userdata";
		internal static int fixedStepCount;

		// Folder that Resources.Load reads (default: 002_DRARITEC/Resources, found by walking up).
		public static string ResourcesRoot
		{
			get
			{
				if (resourcesRoot == null)
				{
					resourcesRoot = FindDefaultResourcesRoot();
				}
				return resourcesRoot;
			}
			set
			{
				resourcesRoot = value;
				AssetLoader.Clear();
			}
		}

		// Folder of Application.persistentDataPath (PlayerPrefs live there).
		public static string PersistentDataPath
		{
			get { return persistentDataPath; }
			set
			{
				persistentDataPath = value;
				PlayerPrefs.Unload();
			}
		}

		static TextWriter log;
		static bool logSet;

		// Where Debug.Log writes (the current Console.Out unless set); null keeps the engine quiet.
		public static TextWriter Log
		{
			get { return logSet ? log : Console.Out; }
			set
			{
				log = value;
				logSet = true;
			}
		}

		// Exceptions thrown by scripts inside engine calls (logged as the engine does, and kept here).
		public static readonly List<Exception> Exceptions = new List<Exception>();

		// Set by Application.Quit.
		public static bool QuitRequested { get; set; }

		public static NetworkReachability InternetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>
		/// These are fixed defaults in this stub for language, platform, version and bundle
		/// identifier; Unity reports the values of the running device and build.
		/// </summary>
		public static SystemLanguage SystemLanguage { get; set; } = SystemLanguage.Russian;

		public static RuntimePlatform Platform { get; set; } = RuntimePlatform.Android;

		public static string ApplicationVersion { get; set; } = "1.0";

		public static string BundleIdentifier { get; set; } = "com.draritec.patrol";

		// URLs passed to Application.OpenURL, in order.
		public static readonly List<string> OpenedUrls = new List<string>();

		public static GameObject[] AllRootObjects
		{
			get
			{
				List<GameObject> list = new List<GameObject>();
				foreach (Transform t in roots)
				{
					if (!t.destroyed)
					{
						list.Add(t.gameObject);
					}
				}
				return list.ToArray();
			}
		}

		static string FindDefaultResourcesRoot()
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string candidate = Path.Combine(d.FullName, "002_DRARITEC", "Resources");
					if (Directory.Exists(candidate))
					{
						return candidate;
					}
				}
			}
			return null;
		}

		// The frame

		public static void RunFrame(float deltaTime)
		{
			Time.BeginFrame(deltaTime);
			SceneManagement.SceneManager.ProcessPendingLoads();
			RunStarts();
			RunFixedSteps();
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.started && mb.isActiveAndEnabled)
				{
					Messages.Call(mb, "Update");
				}
			}
			Invoker.Run();
			Coroutines.Resume(false);
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.started && mb.isActiveAndEnabled)
				{
					Messages.Call(mb, "LateUpdate");
				}
			}
			Coroutines.Resume(true);
			ProcessDestroys();
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (!mb.started && mb.awoken && mb.isActiveAndEnabled)
					{
						mb.started = true;
						any = true;
						Messages.Call(mb, "Start");
					}
				}
				if (!any)
				{
					return;
				}
			}
		}

		static void RunFixedSteps()
		{
			// At most 20 fixed steps run per frame, and a backlog beyond that goes to
			// Time.SkipFixedTime; Unity bounds the catch-up by Time.maximumDeltaTime instead.
			int steps = 0;
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time && steps < 20)
			{
				steps++;
				Time.BeginFixedStep();
				try
				{
					foreach (MonoBehaviour mb in behaviours.ToArray())
					{
						if (mb.started && mb.isActiveAndEnabled)
						{
							Messages.Call(mb, "FixedUpdate");
						}
					}
				}
				finally
				{
					Time.EndFixedStep();
				}
				fixedStepCount++;
			}
			if (steps == 20)
			{
				Time.SkipFixedTime();
			}
		}

		static void ProcessDestroys()
		{
			Object[] due = pendingDestroys.ToArray();
			pendingDestroys.Clear();
			foreach (Object o in due)
			{
				DestroyNow(o);
			}
		}

		// Destroys every object and clears all engine state (time, scenes, caches, prefs in memory).
		public static void Reset()
		{
			foreach (Transform t in roots.ToArray())
			{
				DestroyNow(t.gameObject);
			}
			foreach (Object o in new List<Object>(allObjects))
			{
				Component c = o as Component;
				DestroyNow(ReferenceEquals(c, null) || ReferenceEquals(c.gameObjectValue, null) ? o : c.gameObjectValue);
			}
			allObjects.Clear();
			sceneObjects.Clear();
			roots.Clear();
			behaviours.Clear();
			pendingDestroys.Clear();
			Coroutines.Clear();
			Invoker.Clear();
			AssetLoader.Clear();
			PlayerPrefs.Unload();
			SceneManagement.SceneManager.Clear();
			Time.Clear();
			Input.Clear();
			Exceptions.Clear();
			OpenedUrls.Clear();
			QuitRequested = false;
			fixedStepCount = 0;
		}

		// Application events, as the device would raise them.

		public static void RaiseApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.isActiveAndEnabled)
				{
					Messages.CallWithBool(mb, "OnApplicationPause", paused);
				}
			}
		}

		public static void RaiseApplicationQuit()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (Object.IsAlive(mb))
				{
					Messages.Call(mb, "OnApplicationQuit");
				}
			}
		}

		internal static void ReportException(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		// Registry

		internal static void RegisterObject(Object o)
		{
			allObjects.Add(o);
		}

		internal static GameObject[] SceneObjectsSnapshot()
		{
			return sceneObjects.ToArray();
		}

		internal static void AddSceneObject(GameObject go)
		{
			sceneObjects.Add(go);
			if (ReferenceEquals(go.transform.parentValue, null))
			{
				roots.Add(go.transform);
			}
		}

		// Puts a template tree (loaded or cloned, not yet in the scene) into the scene, without life cycle calls.
		internal static void EnterScene(GameObject go)
		{
			if (go.inScene)
			{
				return;
			}
			go.inScene = true;
			AddSceneObject(go);
			foreach (Component c in go.components)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					behaviours.Add(mb);
				}
			}
			foreach (Transform child in go.transform.children)
			{
				EnterScene(child.gameObjectValue);
			}
		}

		internal static void RootsChanged(Transform t, bool wasRoot)
		{
			if (!t.gameObjectValue.inScene)
			{
				return;
			}
			bool isRoot = ReferenceEquals(t.parentValue, null);
			if (wasRoot && !isRoot)
			{
				roots.Remove(t);
			}
			else if (!wasRoot && isRoot)
			{
				roots.Add(t);
			}
		}

		// Creates a component with its gameObject already set, so constructors and field initializers can use it.
		internal static object CreateComponentInstance(Type type, GameObject go)
		{
			if (type.IsAbstract)
			{
				throw new ArgumentException("Cannot add a component of abstract type " + type.FullName);
			}
			Component c = (Component)RuntimeHelpers.GetUninitializedObject(type);
			// Unity forbids engine calls such as gameObject from a component's constructor or
			// field initializers, so code that uses them works in this stub but fails in Unity.
			c.gameObjectValue = go;
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor != null)
			{
				try
				{
					ctor.Invoke(c, null);
				}
				catch (TargetInvocationException e)
				{
					throw e.InnerException ?? e;
				}
			}
			else
			{
				c.RenewIdentity();
				Behaviour b = c as Behaviour;
				if (b != null)
				{
					b.enabledValue = true;
				}
			}
			return c;
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			GameObject go = c.gameObjectValue;
			if (mb == null || !go.inScene)
			{
				return;
			}
			behaviours.Add(mb);
			if (go.activeInHierarchy)
			{
				Wake(mb);
			}
		}

		// Life cycle

		static void Wake(MonoBehaviour mb)
		{
			if (mb.destroyed || DeferWake(mb))
			{
				return;
			}
			if (!mb.awoken)
			{
				mb.awoken = true;
				Messages.Call(mb, "Awake");
			}
			if (mb.enabledValue && !mb.onEnableCalled && !mb.destroyed && mb.gameObjectValue.activeInHierarchy)
			{
				mb.onEnableCalled = true;
				Messages.Call(mb, "OnEnable");
			}
		}

		static void Sleep(MonoBehaviour mb)
		{
			if (mb.onEnableCalled)
			{
				mb.onEnableCalled = false;
				Messages.Call(mb, "OnDisable");
			}
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now && !wasActive)
			{
				Activate(go);
			}
			else if (wasActive && !now)
			{
				Deactivate(go);
			}
		}

		static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!go.activeInHierarchy)
				{
					return;
				}
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					Wake(mb);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObjectValue.activeSelfValue && go.activeInHierarchy)
				{
					Activate(child.gameObjectValue);
				}
			}
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					Sleep(mb);
					Coroutines.StopAll(mb);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Deactivate(child.gameObjectValue);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.destroyed || !mb.awoken || !mb.gameObjectValue.activeInHierarchy)
			{
				return;
			}
			if (mb.enabledValue)
			{
				Wake(mb);
			}
			else
			{
				Sleep(mb);
			}
		}

		internal static void AwakeScriptableObject(ScriptableObject so)
		{
			Messages.Call(so, "Awake");
			Messages.Call(so, "OnEnable");
		}

		// Destroy

		internal static void ScheduleDestroy(Object o)
		{
			pendingDestroys.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (!Object.IsAlive(o) || o.dying)
			{
				return;
			}
			o.dying = true;
			GameObject go = o as GameObject;
			if (!ReferenceEquals(go, null))
			{
				DestroyGameObject(go);
				return;
			}
			Component c = o as Component;
			if (!ReferenceEquals(c, null))
			{
				if (c is Transform && !ReferenceEquals(c.gameObjectValue, null))
				{
					c.dying = false;
					Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
					return;
				}
				DestroyComponent(c);
				return;
			}
			if (o is ScriptableObject)
			{
				Messages.Call(o, "OnDisable");
				Messages.Call(o, "OnDestroy");
			}
			MarkDestroyed(o);
		}

		static void MarkDestroyed(Object o)
		{
			o.destroyed = true;
			allObjects.Remove(o);
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Sleep(mb);
				if (mb.awoken)
				{
					Messages.Call(mb, "OnDestroy");
				}
				Coroutines.StopAll(mb);
				Invoker.Cancel(mb, null);
				behaviours.Remove(mb);
			}
			if (!ReferenceEquals(c.gameObjectValue, null))
			{
				c.gameObjectValue.components.Remove(c);
			}
			MarkDestroyed(c);
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go.activeInHierarchy)
			{
				Deactivate(go);
			}
			CallOnDestroy(go);
			Transform t = go.transform;
			if (!ReferenceEquals(t.parentValue, null))
			{
				t.parentValue.children.Remove(t);
				t.parentValue = null;
			}
			else
			{
				roots.Remove(t);
			}
			MarkTree(go);
		}

		static void CallOnDestroy(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed && mb.awoken)
				{
					Messages.Call(mb, "OnDestroy");
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				CallOnDestroy(child.gameObjectValue);
			}
		}

		static void MarkTree(GameObject go)
		{
			foreach (Component c in go.components)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					Coroutines.StopAll(mb);
					Invoker.Cancel(mb, null);
					behaviours.Remove(mb);
				}
				MarkDestroyed(c);
			}
			foreach (Transform child in go.transform.children)
			{
				MarkTree(child.gameObjectValue);
			}
			sceneObjects.Remove(go);
			MarkDestroyed(go);
		}

		// Destroys the roots not kept by DontDestroyOnLoad (scene change).
		internal static void DestroySceneRoots()
		{
			foreach (Transform t in roots.ToArray())
			{
				if (!t.gameObjectValue.keepOnLoad)
				{
					DestroyNow(t.gameObjectValue);
				}
			}
		}

		internal static void SendToAll(string message, object value)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.isActiveAndEnabled)
				{
					Messages.Send(mb, message, value);
				}
			}
		}

		// Finding

		internal static List<Object> FindObjects(Type type, bool includeInactiveAndAssets)
		{
			List<Object> found = new List<Object>();
			if (!includeInactiveAndAssets && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
			{
				foreach (GameObject go in sceneObjects)
				{
					if (!go.activeInHierarchy)
					{
						continue;
					}
					if (type == typeof(GameObject))
					{
						found.Add(go);
						continue;
					}
					foreach (Component c in go.components)
					{
						if (!c.destroyed && type.IsInstanceOfType(c))
						{
							found.Add(c);
						}
					}
				}
				return found;
			}
			foreach (Object o in allObjects)
			{
				if (!o.destroyed && type.IsInstanceOfType(o))
				{
					found.Add(o);
				}
			}
			found.Sort((a, b) => b.GetInstanceID().CompareTo(a.GetInstanceID()));
			return found;
		}

		internal static GameObject FindByPath(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return null;
			}
			bool fromRoot = path.StartsWith("/");
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject go in sceneObjects)
			{
				if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
				{
					continue;
				}
				Transform t = go.transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0; i--)
				{
					t = t.parentValue;
					if (ReferenceEquals(t, null) || t.gameObjectValue.name != parts[i])
					{
						match = false;
						break;
					}
				}
				if (match && (!fromRoot || ReferenceEquals(t.parentValue, null)))
				{
					return go;
				}
			}
			return null;
		}
	}
}
