// Stand-in for the Unity engine: UnityEngine.Object, the base of every engine object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceId = 0;

		int instanceId;
		string objectName;
		internal bool destroyed;
		internal bool keepOnLoad;
		internal bool dying;

		public Object()
		{
			instanceId = --nextInstanceId;
			EngineHost.RegisterObject(this);
		}

		public virtual string name
		{
			get { return objectName ?? ""; }
			set { objectName = value; }
		}

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID()
		{
			return instanceId;
		}

		internal void RenewIdentity()
		{
			instanceId = --nextInstanceId;
			destroyed = false;
			dying = false;
			keepOnLoad = false;
			EngineHost.RegisterObject(this);
		}

		internal Object ShallowCopy()
		{
			return (Object)MemberwiseClone();
		}

		internal static bool IsAlive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static implicit operator bool(Object exists)
		{
			return IsAlive(exists);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aAlive = IsAlive(a);
			bool bAlive = IsAlive(b);
			if (!aAlive || !bAlive)
			{
				if (!aAlive && !bAlive)
				{
					// A destroyed object equals null, and itself.
					return ReferenceEquals(b, null) || ReferenceEquals(a, null) || ReferenceEquals(a, b);
				}
				return false;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			if (other == null)
			{
				return destroyed;
			}
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// Instantiate

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, null, false, null, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Cloner.Clone(original, parent, false, null, null);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)Cloner.Clone(original, parent, worldPositionStays, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Clone(original, null, true, position, rotation);
		}

		// Destroy

		// The object goes at the end of the frame.
		public static void Destroy(Object obj)
		{
			if (!IsAlive(obj))
			{
				return;
			}
			EngineHost.ScheduleDestroy(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			EngineHost.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if (!IsAlive(target))
			{
				return;
			}
			GameObject go = target as GameObject;
			if (ReferenceEquals(go, null) && target is Component)
			{
				go = ((Component)target).gameObject;
			}
			if (!ReferenceEquals(go, null))
			{
				// A child marks its whole root to be kept here; Unity keeps only root objects and
				// logs a warning for a child.
				go.transform.root.gameObject.keepOnLoad = true;
			}
			else
			{
				target.keepOnLoad = true;
			}
		}

		// Find

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return (T[])FindObjectsOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = EngineHost.FindObjects(type, false);
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				result.SetValue(found[i], i);
			}
			return (Object[])result;
		}
	}
}
