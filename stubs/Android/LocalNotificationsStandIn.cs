// Stand-in for the local notification plug-in's Java side (LocalNotificationService): keeps scheduled notifications.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalNotificationsStandIn
{
	public const string ClassName = "com.valrevik.localnotifications.LocalNotificationService";

	public class Notification
	{
		public int Id;
		public string Title;
		public string Message;
		public string Sound;
		public string IconSmall;
		public string IconLarge;
		/// <summary>
		/// UTC time to show it at; null for one shown at once.
		/// </summary>
		public DateTime? Time;
	}

	private int _lastId;

	public LocalNotificationsStandIn()
	{
		Scheduled = new List<Notification>();
		Shown = new List<Notification>();
	}

	/// <summary>
	/// Notifications waiting for their time.
	/// </summary>
	public List<Notification> Scheduled { get; private set; }

	/// <summary>
	/// Notifications created without a time, which the device showed at once.
	/// </summary>
	public List<Notification> Shown { get; private set; }

	internal object NewBuilder()
	{
		return new Notification();
	}

	/// <summary>
	/// The service object keeps what each setter gave it, so values carry over to the next create.
	/// </summary>
	internal object Handle(AndroidJavaObject target, string method, object[] args)
	{
		var builder = target.Peer as Notification;
		switch (method)
		{
			case "setTitle":
				builder.Title = (string)args[0];
				return null;
			case "setMessage":
				builder.Message = (string)args[0];
				return null;
			case "setSound":
				builder.Sound = (string)args[0];
				return null;
			case "setIconSmall":
				builder.IconSmall = (string)args[0];
				return null;
			case "setIconLarge":
				builder.IconLarge = (string)args[0];
				return null;
			case "setTime":
				builder.Time = DateTimeOffset.FromUnixTimeMilliseconds(Convert.ToInt64(args[0])).UtcDateTime;
				return null;
			case "create":
				return Create(builder);
			case "cancelAllScheduledNotifications":
				Scheduled.Clear();
				return null;
			case "cancelScheduledNotification":
				var id = Convert.ToInt32(args[1]);
				Scheduled.RemoveAll(n => n.Id == id);
				return null;
		}
		Debug.LogWarning("[Notifications stand-in] Unknown call " + method);
		return null;
	}

	private int Create(Notification builder)
	{
		var notification = new Notification
		{
			Id = ++_lastId,
			Title = builder.Title,
			Message = builder.Message,
			Sound = builder.Sound,
			IconSmall = builder.IconSmall,
			IconLarge = builder.IconLarge,
			Time = builder.Time
		};
		if (notification.Time.HasValue)
		{
			Scheduled.Add(notification);
			Debug.Log("[Notifications stand-in] #" + notification.Id + " scheduled at " + notification.Time.Value.ToString("u") + ": " + notification.Title);
		}
		else
		{
			Shown.Add(notification);
			Debug.Log("[Notifications stand-in] #" + notification.Id + " shown: " + notification.Title);
		}
		return notification.Id;
	}
}
