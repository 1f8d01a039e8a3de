// Stand-in for the Unity engine: the Android Java bridge (AndroidJavaObject / AndroidJavaClass /
// AndroidJavaProxy). There is no Java VM: every call goes through the single hook AndroidBridge below.
using System;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public enum AndroidCallKind
	{
		Call,
		CallStatic,
		Get,
		GetStatic
	}

	// The one place where Java calls are answered. A device stand-in (stubs/Android) installs:
	//  - Constructor(className, args): called by `new AndroidJavaObject(className, args...)`; what it returns is
	//    kept as the object's Peer (its state on the "Java side"). Not called for AndroidJavaClass.
	//  - Handler(target, kind, member, args, returnType): answers Call/CallStatic (member = method name),
	//    Get/GetStatic (member = field name, args empty) and Set/SetStatic (member = field name, args = { value },
	//    returnType = typeof(void)). target.ClassName names the Java class, target.Peer is the state kept from
	//    the constructor (or given to Wrap), target.IsClass tells a class object. The answer is converted to
	//    returnType; null gives the default value of the return type.
	// Arguments arrive as passed by the game: strings, numbers, AndroidJavaObject and AndroidJavaProxy
	// listeners (call them back with proxy.Invoke(methodName, AndroidJavaObject[]), boxing values with Wrap).
	// With no handler installed (or for a class the handler does not know) every call answers the default.
	public static class AndroidBridge
	{
		public static Func<string, object[], object> Constructor;
		public static Func<AndroidJavaObject, AndroidCallKind, string, object[], Type, object> Handler;

		// An object of the given Java class with the given state, made without calling Constructor.
		// A string or number wrapped as "java.lang.String" / "java.lang.Integer" ... answers toString by itself.
		public static AndroidJavaObject Wrap(string className, object peer)
		{
			return new AndroidJavaObject(className, peer, false);
		}

		public static AndroidJavaObject Box(object value)
		{
			if (value == null)
			{
				return null;
			}
			string cls = value is string ? "java.lang.String"
				: value is int ? "java.lang.Integer"
				: value is long ? "java.lang.Long"
				: value is bool ? "java.lang.Boolean"
				: value is float ? "java.lang.Float"
				: value is double ? "java.lang.Double"
				: "java.lang.Object";
			return Wrap(cls, value);
		}

		internal static object Dispatch(AndroidJavaObject target, AndroidCallKind kind, string member, object[] args, Type returnType)
		{
			object result = null;
			Func<AndroidJavaObject, AndroidCallKind, string, object[], Type, object> handler = Handler;
			if (kind == AndroidCallKind.Call && member == "toString" && IsPlainValue(target.Peer))
			{
				result = Convert.ToString(target.Peer, CultureInfo.InvariantCulture);
			}
			else if (handler != null)
			{
				result = handler(target, kind, member, args ?? new object[0], returnType);
			}
			return ConvertTo(result, returnType);
		}

		static bool IsPlainValue(object o)
		{
			return o is string || (o != null && o.GetType().IsPrimitive);
		}

		internal static object ConvertTo(object value, Type type)
		{
			if (type == null || type == typeof(void))
			{
				return null;
			}
			if (value == null)
			{
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}
			if (type.IsInstanceOfType(value))
			{
				return value;
			}
			if (type == typeof(AndroidJavaObject))
			{
				return Box(value);
			}
			if (value is AndroidJavaObject ajo && IsPlainValue(ajo.Peer))
			{
				value = ajo.Peer;
			}
			if (type == typeof(string))
			{
				return Convert.ToString(value, CultureInfo.InvariantCulture);
			}
			try
			{
				return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args)
		{
			ClassName = className;
			Func<string, object[], object> ctor = AndroidBridge.Constructor;
			if (ctor != null)
			{
				Peer = ctor(className, args ?? new object[0]);
			}
		}

		internal AndroidJavaObject(string className, object peer, bool isClass)
		{
			ClassName = className;
			Peer = peer;
			IsClass = isClass;
		}

		public string ClassName { get; private set; }
		public object Peer { get; set; }
		public bool IsClass { get; private set; }

		public void Call(string methodName, params object[] args)
		{
			AndroidBridge.Dispatch(this, AndroidCallKind.Call, methodName, args, typeof(void));
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return (ReturnType)AndroidBridge.Dispatch(this, AndroidCallKind.Call, methodName, args, typeof(ReturnType));
		}

		public void CallStatic(string methodName, params object[] args)
		{
			AndroidBridge.Dispatch(this, AndroidCallKind.CallStatic, methodName, args, typeof(void));
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return (ReturnType)AndroidBridge.Dispatch(this, AndroidCallKind.CallStatic, methodName, args, typeof(ReturnType));
		}

		public FieldType Get<FieldType>(string fieldName)
		{
			return (FieldType)AndroidBridge.Dispatch(this, AndroidCallKind.Get, fieldName, new object[0], typeof(FieldType));
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return (FieldType)AndroidBridge.Dispatch(this, AndroidCallKind.GetStatic, fieldName, new object[0], typeof(FieldType));
		}

		public void Dispose()
		{
		}

		public override string ToString()
		{
			return ClassName + (Peer != null ? ": " + Peer : "");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, null, true)
		{
		}
	}

	// A C# object that implements a Java interface: the device side calls it back through Invoke.
	public class AndroidJavaProxy
	{
		public readonly AndroidJavaClass javaInterface;

		public AndroidJavaProxy(string javaInterface) : this(new AndroidJavaClass(javaInterface))
		{
		}

		public AndroidJavaProxy(AndroidJavaClass javaInterface)
		{
			this.javaInterface = javaInterface;
		}

		// Finds a method of this proxy with the same name and number of parameters and runs it.
		public virtual AndroidJavaObject Invoke(string methodName, object[] args)
		{
			args = args ?? new object[0];
			foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (m.Name != methodName || ps.Length != args.Length || m.DeclaringType == typeof(AndroidJavaProxy))
				{
					continue;
				}
				object[] converted = new object[args.Length];
				for (int i = 0; i < args.Length; i++)
				{
					converted[i] = AndroidBridge.ConvertTo(args[i], ps[i].ParameterType);
				}
				object result = m.Invoke(this, converted);
				return result as AndroidJavaObject ?? AndroidBridge.Box(result);
			}
			Debug.LogError("No such proxy method: " + GetType().Name + "." + methodName);
			return null;
		}

		// Unboxes plain values (strings, numbers) and hands the rest to Invoke(string, object[]).
		public virtual AndroidJavaObject Invoke(string methodName, AndroidJavaObject[] javaArgs)
		{
			object[] args = new object[javaArgs == null ? 0 : javaArgs.Length];
			for (int i = 0; i < args.Length; i++)
			{
				AndroidJavaObject a = javaArgs[i];
				args[i] = a != null && (a.Peer is string || (a.Peer != null && a.Peer.GetType().IsPrimitive)) ? a.Peer : a;
			}
			return Invoke(methodName, args);
		}
	}
}
