// Stand-in for the UniAndroidPermission plug-in: the device grants every permission asked for.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AndroidPermission
{
	WRITE_EXTERNAL_STORAGE
}

public static class UniAndroidPermission
{
	private static readonly HashSet<AndroidPermission> _granted = new HashSet<AndroidPermission>();

	public static bool IsPermitted(AndroidPermission permission)
	{
		return _granted.Contains(permission);
	}

	/// <summary>
	/// The player allows the request: the permission is granted and onAllow runs before this returns.
	/// </summary>
	public static void RequestPremission(AndroidPermission permission, Action onAllow = null, Action<bool> onDeny = null)
	{
		Debug.Log("[Permission stand-in] " + permission + " granted");
		_granted.Add(permission);
		if (onAllow != null)
		{
			onAllow();
		}
	}

	/// <summary>
	/// Forgets every granted permission, for tests.
	/// </summary>
	public static void Reset()
	{
		_granted.Clear();
	}
}
