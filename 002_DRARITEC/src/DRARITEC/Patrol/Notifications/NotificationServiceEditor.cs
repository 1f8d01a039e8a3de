using DRARITEC.NotificationAndroid;
using Debug = UnityEngine.Debug;

namespace DRARITEC.Patrol.Notifications
{
    public class NotificationServiceEditor : INotificationService
    {
        /// <summary>
        /// Temp IdMaker
        /// </summary>
        private int IdMaker;

        /// <summary>
        /// Инициализация сервиса уведомлений
        /// </summary>
        public void Init()
        {
            Debug.Log("NotificationServiceEditor - initialized");
        }

        /// <summary>
        /// Создать уведомление
        /// </summary>
        public int Create(Notification localNotification)
        {
            Debug.Log("Create notification: " + localNotification.Message + " TIME: " + localNotification.Time);

            // Returns ids 0, 1, 2 … in call order. They are unique only for the life of this
            // instance.
            return IdMaker++;
        }

        /// <summary>
        /// Отменить отложенные уведомления
        /// </summary>
        public void CancelAllScheduledNotifications()
        {
            Debug.Log("All notification has been deleted");
        }

        /// <summary>
        /// Отменить отложенное уведомление по идентификатору
        /// </summary>
        public void CancelScheduledNotification(int notificationId)
        {
            Debug.Log("Delete notification " + notificationId);
        }
    }
}
