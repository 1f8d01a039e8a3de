// Stand-in for the Unity engine: Object.Instantiate, copying objects with their serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	// Which fields the engine copies, and how values are copied.
	internal static class FieldCopy
	{
		const BindingFlags InstanceFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		/// <summary>
		/// Past this depth, nested values are shared or left as the clone already had them, whereas
		/// Unity's serializer allows nesting up to its depth limit of 10.
		/// </summary>
		const int MaxDepth = 8;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly object Keep = new object();

		// The engine's own base classes keep their state apart (name, components, flags).
		static bool IsCoreBase(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
				|| t == typeof(ScriptableObject) || t == typeof(GameObject) || t == typeof(Transform);
		}

		// Engine stand-in types keep their state in plain fields: all of it is copied.
		static bool IsEngineType(Type t)
		{
			string ns = t.Namespace ?? "";
			return ns == "UnityEngine" || ns.StartsWith("UnityEngine.");
		}

		public static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] result;
			if (fieldCache.TryGetValue(type, out result))
			{
				return result;
			}
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && !IsCoreBase(t); t = t.BaseType)
			{
				bool engine = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(InstanceFlags))
				{
					if (f.IsLiteral)
					{
						continue;
					}
					if (engine || (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))))
					{
						list.Add(f);
					}
				}
			}
			result = list.ToArray();
			fieldCache[type] = result;
			return result;
		}

		public static object NewInstance(Type type)
		{
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
		}

		static bool IsSerializableClass(Type t)
		{
			if (!t.IsClass || t.IsAbstract || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t))
			{
				return false;
			}
			string ns = t.Namespace ?? "";
			if (ns.StartsWith("System") || typeof(IEnumerable).IsAssignableFrom(t))
			{
				return false;
			}
			return t.IsSerializable || IsEngineType(t);
		}

		static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		// Copies every copied field of `from` into `to`.
		public static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
			{
				bool all = IsEngineType(f.DeclaringType);
				object v = CopyValue(f.GetValue(from), f.FieldType, map, all, depth);
				if (!ReferenceEquals(v, Keep))
				{
					f.SetValue(to, v);
				}
			}
		}

		static object CopyValue(object v, Type declared, Dictionary<object, object> map, bool all, int depth)
		{
			if (v == null)
			{
				return all ? null : Blank(declared, depth);
			}
			Object uo = v as Object;
			if (!ReferenceEquals(uo, null))
			{
				object copy;
				return map.TryGetValue(uo, out copy) ? copy : uo;
			}
			Type t = v.GetType();
			if (t.IsValueType || v is string)
			{
				return v;
			}
			if (v is Delegate)
			{
				return Keep;
			}
			if (depth > MaxDepth)
			{
				return all ? v : Keep;
			}
			if (t.IsArray)
			{
				Type element = t.GetElementType();
				if (!all && !IsElementSerializable(element))
				{
					return Keep;
				}
				Array source = (Array)v;
				Array array = Array.CreateInstance(element, typeof(Delegate).IsAssignableFrom(element) ? 0 : source.Length);
				for (int i = 0; i < array.Length; i++)
				{
					array.SetValue(CopyElement(source.GetValue(i), element, map, all, depth + 1), i);
				}
				return array;
			}
			if (IsList(t))
			{
				Type element = t.GetGenericArguments()[0];
				if (!all && !IsElementSerializable(element))
				{
					return Keep;
				}
				IList list = (IList)Activator.CreateInstance(t);
				if (!typeof(Delegate).IsAssignableFrom(element))
				{
					foreach (object item in (IList)v)
					{
						list.Add(CopyElement(item, element, map, all, depth + 1));
					}
				}
				return list;
			}
			if (all && v is IDictionary && t.GetConstructor(Type.EmptyTypes) != null)
			{
				IDictionary dict = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry kv in (IDictionary)v)
				{
					dict[kv.Key] = CopyElement(kv.Value, typeof(object), map, true, depth + 1);
				}
				return dict;
			}
			if (IsSerializableClass(t))
			{
				object copy = NewInstance(t);
				if (IsEngineType(t))
				{
					foreach (FieldInfo f in AllFields(t))
					{
						object fv = CopyValue(f.GetValue(v), f.FieldType, map, true, depth + 1);
						if (!ReferenceEquals(fv, Keep))
						{
							f.SetValue(copy, fv);
						}
					}
				}
				else
				{
					CopyFields(v, copy, map, depth + 1);
				}
				return copy;
			}
			return all ? v : Keep;
		}

		static object CopyElement(object item, Type element, Dictionary<object, object> map, bool all, int depth)
		{
			object v = CopyValue(item, element, map, all, depth);
			return ReferenceEquals(v, Keep) ? item : v;
		}

		static IEnumerable<FieldInfo> AllFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(InstanceFlags))
				{
					if (!f.IsLiteral)
					{
						yield return f;
					}
				}
			}
		}

		static bool IsElementSerializable(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsSerializableClass(t);
		}

		// The value the engine's serializer gives a null field: "" for text, empty lists, a new plain object.
		static object Blank(Type declared, int depth)
		{
			if (declared == typeof(string))
			{
				return "";
			}
			if (depth > MaxDepth)
			{
				return Keep;
			}
			if (declared.IsArray && declared.GetArrayRank() == 1 && IsElementSerializable(declared.GetElementType()))
			{
				return Array.CreateInstance(declared.GetElementType(), 0);
			}
			if (IsList(declared) && IsElementSerializable(declared.GetGenericArguments()[0]))
			{
				return Activator.CreateInstance(declared);
			}
			if (IsSerializableClass(declared) && !IsEngineType(declared))
			{
				object blank = NewInstance(declared);
				foreach (FieldInfo f in Fields(declared))
				{
					if (f.GetValue(blank) == null)
					{
						object v = Blank(f.FieldType, depth + 1);
						if (!ReferenceEquals(v, Keep))
						{
							f.SetValue(blank, v);
						}
					}
				}
				return blank;
			}
			return Keep;
		}
	}

	internal static class Cloner
	{
		public static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
		{
			if (!Object.IsAlive(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject go = original as GameObject;
			Component component = original as Component;
			if (!ReferenceEquals(component, null))
			{
				go = component.gameObject;
			}
			if (!ReferenceEquals(go, null))
			{
				Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
				GameObject copy = CloneTree(go, parent, worldSpace, position, rotation, map);
				return ReferenceEquals(component, null) ? copy : (Object)map[component];
			}
			ScriptableObject so = original as ScriptableObject;
			if (!ReferenceEquals(so, null))
			{
				ScriptableObject copy = ScriptableObject.CreateUnawakened(so.GetType());
				Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
				map[so] = copy;
				FieldCopy.CopyFields(so, copy, map, 0);
				copy.name = so.name + "(Clone)";
				EngineHost.AwakeScriptableObject(copy);
				return copy;
			}
			Object plain = original.ShallowCopy();
			plain.RenewIdentity();
			Dictionary<object, object> self = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			self[original] = plain;
			FieldCopy.CopyFields(original, plain, self, 0);
			plain.name = original.name + "(Clone)";
			return plain;
		}

		static GameObject CloneTree(GameObject original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation, Dictionary<object, object> map)
		{
			GameObject copy = CopyStructure(original, map);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
			{
				Component from = kv.Key as Component;
				if (!ReferenceEquals(from, null))
				{
					Component to = (Component)kv.Value;
					Behaviour b = from as Behaviour;
					if (!ReferenceEquals(b, null))
					{
						((Behaviour)to).enabledValue = b.enabledValue;
					}
					FieldCopy.CopyFields(from, to, map, 0);
				}
			}
			Transform t = copy.transform;
			Vector3 worldPos = original.transform.position;
			Quaternion worldRot = original.transform.rotation;
			if (!ReferenceEquals(parent, null))
			{
				t.parentValue = parent;
				parent.children.Add(t);
			}
			if (position.HasValue)
			{
				t.position = position.Value;
				t.rotation = rotation.Value;
			}
			else if (worldSpace && !ReferenceEquals(parent, null))
			{
				t.position = worldPos;
				t.rotation = worldRot;
			}
			if (ReferenceEquals(parent, null) || parent.gameObjectValue.inScene)
			{
				EngineHost.EnterScene(copy);
				EngineHost.ActiveChanged(copy, false);
			}
			return copy;
		}

		static GameObject CopyStructure(GameObject original, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(original.name, false);
			copy.activeSelfValue = original.activeSelfValue;
			copy.tag = original.tag;
			copy.layer = original.layer;
			copy.hideFlags = original.hideFlags;
			map[original] = copy;
			Transform sourceTransform = original.transform;
			if (sourceTransform.GetType() != typeof(Transform))
			{
				copy.AddComponentQuiet(sourceTransform.GetType());
			}
			copy.transform.CopyPoseFrom(sourceTransform);
			map[sourceTransform] = copy.transform;
			foreach (Component c in original.components)
			{
				if (ReferenceEquals(c, sourceTransform) || c.destroyed)
				{
					continue;
				}
				map[c] = copy.AddComponentQuiet(c.GetType());
			}
			foreach (Transform child in sourceTransform.children)
			{
				if (child.destroyed)
				{
					continue;
				}
				GameObject childCopy = CopyStructure(child.gameObjectValue, map);
				childCopy.transform.parentValue = copy.transform;
				copy.transform.children.Add(childCopy.transform);
			}
			return copy;
		}
	}
}
