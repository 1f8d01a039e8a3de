/*
 * Schedules notifications by string key and keeps the platform id for each key. OnInjected creates
 * the Android service, initializes it and cancels everything scheduled before, so the empty map
 * starts in step with the device. AddNotification replaces any notification under the same key,
 * moves its time out of the quiet hours, then creates it. DeleteNotification cancels and forgets a
 * key.
 */
using System;
using System.Collections.Generic;

using DRARITEC.NotificationAndroid;
using DRARITEC.Patrol.TimeManagement;

using UnityDI;

namespace DRARITEC.Patrol.Notifications
{
    public class NotificationsService : IDependent
    {
        /// <summary>
        /// Quiet hours. A time with hour above 21 moves to 10:00 the next day; an hour below 10
        /// moves to 10:00 the same day. Seconds are kept: 23:15:40 becomes 10:00:40 tomorrow,
        /// 07:30:05 becomes 10:00:05. Any 21:xx time is left alone.
        /// </summary>
        const int StartMuteNotification = 21;
        const int EndMuteNotification = 10;

        private INotificationService _notificationService;

        /// <summary>
        /// Maps the caller's key to the id returned by Create; only notifications made through this
        /// instance are here.
        /// </summary>
        private readonly Dictionary<string, int> _notifications = new Dictionary<string, int>();

        #region Dependencies

        [Dependency]
        public ILocalTimeProvider LocalTimeProvider { get; private set; }

        #endregion
        #region IDependent members

        public void OnInjected()
        {
            _notificationService = new NotificationAndroidService();
            _notificationService.Init();
            _notificationService.CancelAllScheduledNotifications();
        }

        #endregion

        public void AddNotification(Notification notification, string id)
        {
            // The old entry is cancelled and removed first, since Dictionary.Add throws on a key
            // that is already present.
            if (_notifications.ContainsKey(id))
            {
                DeleteNotification(id);
            }

            // Mutates the caller's Notification, so its Time after this call is the shifted one.
            SetTimeByMuteSettings(notification);
            var notifId = _notificationService.Create(notification);
            _notifications.Add(id, notifId);
        }

        /// <summary>
        /// A key that is not tracked is ignored.
        /// </summary>
        public void DeleteNotification(string id)
        {
            if (_notifications.ContainsKey(id))
            {
                _notificationService.CancelScheduledNotification(_notifications[id]);
                _notifications.Remove(id);
            }
        }

        private void SetTimeByMuteSettings(Notification notification)
        {
            var notifTime = notification.Time;

            //Если время пуша приходит "На завтра"
            if (notifTime.Hour > StartMuteNotification)
            {
                notification.Time = notification.Time.AddDays(1);
                notification.Time = new DateTime(
                    notification.Time.Year,
                    notification.Time.Month,
                    notification.Time.Day,
                    EndMuteNotification,
                    0,
                    notification.Time.Second);
            }
            else if (notification.Time.Hour < EndMuteNotification)
            {
                notification.Time = new DateTime(
                    notification.Time.Year,
                    notification.Time.Month,
                    notification.Time.Day,
                    EndMuteNotification,
                    0,
                    notification.Time.Second);
            }
        }

    }
}
