// Stand-in for the Unity engine: finds and calls the message methods of scripts by name, at any access level.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		// All methods of that name, most derived declaration first.
		static MethodInfo[] Lookup(Type type, string name)
		{
			MethodInfo[] found;
			if (cache.TryGetValue((type, name), out found))
			{
				return found;
			}
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && !m.IsAbstract)
					{
						list.Add(m);
					}
				}
			}
			found = list.ToArray();
			cache[(type, name)] = found;
			return found;
		}

		public static MethodInfo Find(Type type, string name, int parameterCount)
		{
			foreach (MethodInfo m in Lookup(type, name))
			{
				if (m.GetParameters().Length == parameterCount)
				{
					return m;
				}
			}
			return null;
		}

		// Calls a life-cycle message without arguments; a returned IEnumerator becomes a coroutine.
		public static void Call(Object target, string name)
		{
			MethodInfo m = Find(target.GetType(), name, 0);
			if (m == null)
			{
				return;
			}
			object result = Invoke(m, target, null);
			IEnumerator routine = result as IEnumerator;
			if (routine != null && target is MonoBehaviour)
			{
				((MonoBehaviour)target).StartCoroutine(routine);
			}
		}

		public static void CallWithBool(Object target, string name, bool value)
		{
			MethodInfo m = Find(target.GetType(), name, 1);
			if (m != null && m.GetParameters()[0].ParameterType == typeof(bool))
			{
				Invoke(m, target, new object[] { value });
				return;
			}
			m = Find(target.GetType(), name, 0);
			if (m != null)
			{
				Invoke(m, target, null);
			}
		}

		// SendMessage: the method with no parameter or one that takes the value. True if found.
		public static bool Send(Object target, string name, object value)
		{
			MethodInfo[] methods = Lookup(target.GetType(), name);
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
				{
					Invoke(m, target, new object[] { value });
					return true;
				}
			}
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
				{
					Invoke(m, target, null);
					return true;
				}
				if (ps.Length == 1 && value == null)
				{
					Invoke(m, target, new object[] { ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null });
					return true;
				}
			}
			return false;
		}

		static object Invoke(MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				EngineHost.ReportException(e.InnerException ?? e);
				return null;
			}
		}
	}
}
