// Stand-in for the Android device behind the engine's Java bridge: routes Java calls by class name to the stand-ins here.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AndroidDevice
{
	public const string UnityPlayerClass = "com.unity3d.player.UnityPlayer";
	public const string ActivityClass = "android.app.Activity";
	public const string ContextClass = "android.content.Context";
	public const string FileClass = "java.io.File";
	public const string LocaleClass = "java.util.Locale";

	private static AndroidJavaObject _activity;

	/// <summary>
	/// The VK SDK (com.vk.sdk.draritec.VKSdkMain): its signed-in user, friends and groups.
	/// </summary>
	public static VKSdkStandIn VK { get; private set; }

	/// <summary>
	/// The local notification service (com.valrevik.localnotifications.LocalNotificationService).
	/// </summary>
	public static LocalNotificationsStandIn Notifications { get; private set; }

	/// <summary>
	/// The permissions the player has granted the game (UniAndroidPermission).
	/// </summary>
	public static readonly HashSet<AndroidPermission> Permissions = new HashSet<AndroidPermission>();

	/// <summary>
	/// Country and language of java.util.Locale.getDefault().
	/// </summary>
	public static string LocaleCountry { get; set; }

	public static string LocaleLanguage { get; set; }

	/// <summary>
	/// Puts this device behind AndroidJavaObject/AndroidJavaClass; the host calls it once at start.
	/// </summary>
	public static void Install()
	{
		if (VK == null)
		{
			Reset();
		}
		AndroidBridge.Constructor = Construct;
		AndroidBridge.Handler = Handle;
	}

	/// <summary>
	/// A fresh device: the default VK account signed out, no notifications, no permission granted,
	/// an English locale.
	/// </summary>
	public static void Reset()
	{
		VK = new VKSdkStandIn();
		Notifications = new LocalNotificationsStandIn();
		Permissions.Clear();
		LocaleCountry = "US";
		LocaleLanguage = "en";
		_activity = AndroidBridge.Wrap(ActivityClass, null);
	}

	private static object Construct(string className, object[] args)
	{
		if (className == LocalNotificationsStandIn.ClassName)
		{
			return Notifications.NewBuilder();
		}
		return null;
	}

	private static object Handle(AndroidJavaObject target, AndroidCallKind kind, string member, object[] args, Type returnType)
	{
		switch (target.ClassName)
		{
			case VKSdkStandIn.ClassName:
				return VK.Handle(member, args);
			case LocalNotificationsStandIn.ClassName:
				return Notifications.Handle(target, member, args);
			case UnityPlayerClass:
				return member == "currentActivity" ? _activity : null;
			case ActivityClass:
			case ContextClass:
				return HandleActivity(member);
			case FileClass:
				return member == "getAbsolutePath" ? target.Peer : null;
			case LocaleClass:
				return HandleLocale(member);
		}

		// Plain Java objects handed out by the stand-ins keep their fields in a dictionary.
		var fields = target.Peer as IDictionary<string, object>;
		object value;
		if (fields != null && (kind == AndroidCallKind.Get || kind == AndroidCallKind.Call) && fields.TryGetValue(member, out value))
		{
			return value;
		}
		return null;
	}

	private static object HandleActivity(string member)
	{
		switch (member)
		{
			case "getApplicationContext":
				return AndroidBridge.Wrap(ContextClass, null);
			case "getFilesDir":
				return AndroidBridge.Wrap(FileClass, Application.persistentDataPath);
		}
		return null;
	}

	private static object HandleLocale(string member)
	{
		switch (member)
		{
			case "getDefault":
				return AndroidBridge.Wrap(LocaleClass, null);
			case "getCountry":
				return LocaleCountry;
			case "getLanguage":
				return LocaleLanguage;
		}
		return null;
	}
}
