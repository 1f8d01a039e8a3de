/*
 * Bridges the game's notification interface to a native Android plugin through Unity's Java
 * interop. Init must run first: it fetches the current Unity activity and builds the Java service
 * object that every later call goes through. Create copies only the fields that are set onto that
 * one shared Java object, then asks it to create the notification and returns the id it reports.
 * The two cancel methods call static Java methods and pass the activity.
 */
using System;
using UnityEngine;

namespace DRARITEC.NotificationAndroid
{
    public class NotificationAndroidService : Patrol.Notifications.INotificationService
    {
        private AndroidJavaObject _notification;
        private AndroidJavaObject _activity;

        public void Init()
        {
            var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            _activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            // The activity is passed to the constructor here and kept in _activity for the static
            // cancel calls below.
            _notification = new AndroidJavaObject("com.valrevik.localnotifications.LocalNotificationService", _activity);
        }

        public int Create(Notification localNotification)
        {
            // Если не заданы заголовок и контент, то используем стандартные
            if (localNotification.Title != null)
            {
                _notification.Call("setTitle", localNotification.Title);
            }

            if (localNotification.Message != null)
            {
                _notification.Call("setMessage", localNotification.Message);
            }

            if (localNotification.Sound != null)
            {
                _notification.Call("setSound", localNotification.Sound);
            }
            if(localNotification.IconSmall != null)
            {
                _notification.Call("setIconSmall", localNotification.IconSmall);
            }
            if(localNotification.IconLarge != null)
            {
                _notification.Call("setIconLarge", localNotification.IconLarge);
            }

            //Если задано время, то будет создано отложенное уведомление
            if (localNotification.Time.ToBinary() != 0)
            {
                // Runs only when Time was assigned, because a default DateTime has ToBinary() of
                // 0. The time is sent as milliseconds since the Unix epoch.
                _notification.Call("setTime", ToEpochTime(localNotification.Time));
            }

            // The id from the Java side is written back into the caller's Notification as well as
            // returned, so callers can cancel it later by this id.
            localNotification.NotificationId = _notification.Call<int>("create");

            return localNotification.NotificationId;
        }

        /// <summary>
        /// Отменить отложенные уведомления
        /// </summary>
        public void CancelAllScheduledNotifications()
        {
            _notification.CallStatic("cancelAllScheduledNotifications", _activity);
        }

        /// <summary>
        /// Отменить отложенное уведомление по идентификатору
        /// </summary>
        public void CancelScheduledNotification(int notificationId)
        {
            _notification.CallStatic("cancelScheduledNotification", _activity, notificationId);
        }

        /// <summary>
        /// Converts to UTC first (an Unspecified time counts as local), then counts milliseconds
        /// from 1970-01-01 UTC; for example 1970-01-01 00:00:01 UTC gives 1000.
        /// </summary>
        private long ToEpochTime(DateTime self)
        {
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return Convert.ToInt64((self.ToUniversalTime() - epoch).TotalMilliseconds);
        }
    }
}
