/*
 * Local notification contract: Create returns an int, the same type that
 * CancelScheduledNotification takes as notificationId.
 */
using DRARITEC.NotificationAndroid;

namespace DRARITEC.Patrol.Notifications
{
    public interface INotificationService
    {
        void Init();
        int Create(Notification localNotification);
        void CancelAllScheduledNotifications();
        void CancelScheduledNotification(int notificationId);
    }
}
