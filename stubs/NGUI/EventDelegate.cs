// Stand-in for NGUI's EventDelegate: a callback held in a list (onClick, onChange, onFinished...).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	// A delegate set in a prefab names its target and method.
	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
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
	/// Runs the callback, or the named method on the target (any access level, no parameters).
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

		for (var type = mTarget.GetType(); type != null; type = type.BaseType)
		{
			var method = type.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (method != null)
			{
				method.Invoke(method.IsStatic ? null : mTarget, null);
				return true;
			}
		}

		Debug.LogError("EventDelegate: no method " + mTarget.GetType().Name + "." + mMethodName + "()");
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
