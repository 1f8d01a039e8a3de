// Stand-in for the UniAndroidPermission plug-in: the device grants every permission asked for and
// keeps it granted (AndroidDevice.Permissions), in the device's saved state beside the player's data,
// so a later start of the game asks nothing.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public enum AndroidPermission
{
	WRITE_EXTERNAL_STORAGE
}

public static class UniAndroidPermission
{
	static string SavedFile
	{
		get { return Path.Combine(Application.persistentDataPath, "Permissions.txt"); }
	}

	public static bool IsPermitted(AndroidPermission permission)
	{
		if (File.Exists(SavedFile) && File.ReadAllLines(SavedFile).Contains(permission.ToString()))
		{
			AndroidDevice.Permissions.Add(permission);
		}
		return AndroidDevice.Permissions.Contains(permission);
	}

	/// <summary>
	/// The player allows the request: the permission is granted and onAllow runs before this returns.
	/// </summary>
	public static void RequestPremission(AndroidPermission permission, Action onAllow = null, Action<bool> onDeny = null)
	{
		Debug.Log("[Permission stand-in] " + permission + " granted");
		AndroidDevice.Permissions.Add(permission);
		File.WriteAllLines(SavedFile, AndroidDevice.Permissions.Select(granted => granted.ToString()));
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
		File.Delete(SavedFile);
	}
}
