// Stand-in for the UniAndroidPermission plug-in: the device grants every permission asked for and
// keeps it granted (AndroidDevice.Permissions).
using System;
using UnityEngine;

public enum AndroidPermission
{
	WRITE_EXTERNAL_STORAGE
}

public static class UniAndroidPermission
{
	public static bool IsPermitted(AndroidPermission permission)
	{
		return AndroidDevice.Permissions.Contains(permission);
	}

	/// <summary>
	/// The player allows the request: the permission is granted and onAllow runs before this returns.
	/// </summary>
	public static void RequestPremission(AndroidPermission permission, Action onAllow = null, Action<bool> onDeny = null)
	{
		Debug.Log("[Permission stand-in] " + permission + " granted");
		AndroidDevice.Permissions.Add(permission);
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
		AndroidDevice.Permissions.Clear();
	}
}
