// Stand-in for NGUI's EventDelegate: a callback held in a list (onClick, onChange, onFinished...).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	/// <summary>
	/// An argument set in a prefab: the object itself, or the value of its field or property named
	/// by field. A GameObject given where a component is expected passes its component of that type.
	/// </summary>
	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
		public string field;

		public object Value(Type expected)
		{
			if (obj != null && !string.IsNullOrEmpty(field))
			{
				var type = obj.GetType();
				var property = type.GetProperty(field);
				if (property != null)
				{
					return property.GetValue(obj, null);
				}
				var fieldInfo = type.GetField(field);
				return fieldInfo != null ? fieldInfo.GetValue(obj) : null;
			}
			var go = obj as GameObject;
			if (go != null && typeof(Component).IsAssignableFrom(expected))
			{
				return go.GetComponent(expected);
			}
			var component = obj as Component;
			if (component != null && expected == typeof(GameObject))
			{
				return component.gameObject;
			}
			return obj;
		}
	}

	// A delegate set in a prefab names its target, method and the method's arguments.
	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[SerializeField] Parameter[] mParameters;
	Callback mCallback;

	/// <summary>
	/// A one-shot delegate is removed from its list after it has run once.
	/// </summary>
	public bool oneShot;

	public EventDelegate()
	{
	}

	public EventDelegate(Callback call)
	{
		Set(call);
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		Set(target, methodName);
	}

	public MonoBehaviour target
	{
		get { return mTarget; }
		set
		{
			mTarget = value;
			mCallback = null;
		}
	}

	public string methodName
	{
		get { return mMethodName; }
		set
		{
			mMethodName = value;
			mCallback = null;
		}
	}

	public void Set(Callback call)
	{
		mCallback = call;
		mTarget = call != null ? call.Target as MonoBehaviour : null;
		mMethodName = call != null ? call.Method.Name : null;
	}

	public void Set(MonoBehaviour target, string methodName)
	{
		mCallback = null;
		mTarget = target;
		mMethodName = methodName;
	}

	/// <summary>
	/// Runs the callback, or the named method on the target (any access level) with the parameters
	/// set for it.
	/// Returns false when there is nothing to run.
	/// </summary>
	public bool Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}

		if (mTarget == null || string.IsNullOrEmpty(mMethodName))
		{
			return false;
		}

		var count = mParameters != null ? mParameters.Length : 0;
		for (var type = mTarget.GetType(); type != null; type = type.BaseType)
		{
			foreach (var method in type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				var parameters = method.GetParameters();
				if (method.Name != mMethodName || parameters.Length != count)
				{
					continue;
				}
				var args = new object[count];
				for (var i = 0; i < count; i++)
				{
					args[i] = mParameters[i] != null ? mParameters[i].Value(parameters[i].ParameterType) : null;
				}
				method.Invoke(method.IsStatic ? null : mTarget, args);
				return true;
			}
		}

		Debug.LogError("EventDelegate: no method " + mTarget.GetType().Name + "." + mMethodName + " with " + count + " parameters");
		return false;
	}

	public override bool Equals(object obj)
	{
		if (ReferenceEquals(this, obj))
		{
			return true;
		}

		var callback = obj as Callback;
		if (callback != null)
		{
			return mCallback != null ? mCallback.Equals(callback) : (mTarget == callback.Target as MonoBehaviour && mMethodName == callback.Method.Name);
		}

		var other = obj as EventDelegate;
		if (other == null)
		{
			return false;
		}
		if (mCallback != null || other.mCallback != null)
		{
			return mCallback != null && mCallback.Equals(other.mCallback);
		}
		return mTarget == other.mTarget && mMethodName == other.mMethodName;
	}

	public override int GetHashCode()
	{
		return mMethodName != null ? mMethodName.GetHashCode() : 0;
	}

	public override string ToString()
	{
		return mTarget != null ? mTarget.GetType().Name + "." + mMethodName : (mMethodName ?? "[delegate]");
	}

	/// <summary>
	/// Runs every delegate in the list. The list may change while it runs: a delegate removed by an
	/// earlier one is skipped, one-shot delegates are taken out after running.
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null || list.Count == 0)
		{
			return;
		}

		var snapshot = list.ToArray();
		foreach (var del in snapshot)
		{
			if (del == null || !list.Contains(del))
			{
				continue;
			}

			del.Execute();

			if (del.oneShot)
			{
				list.Remove(del);
			}
		}
	}

	/// <summary>
	/// Adds the callback unless an equal one is already in the list.
	/// </summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, callback, false);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null)
		{
			return null;
		}
		foreach (var existing in list)
		{
			if (existing != null && existing.Equals(callback))
			{
				return existing;
			}
		}
		var del = new EventDelegate(callback);
		del.oneShot = oneShot;
		list.Add(del);
		return del;
	}
}
