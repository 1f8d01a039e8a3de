using System;

namespace DRARITEC.NotificationAndroid
{
	/// <summary>
	/// The notification.
	/// </summary>
	public class Notification
	{
        /// <summary>
        /// Gets the notification id.
        /// </summary>
		public int NotificationId { get; internal set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the sound.
        /// </summary>
        public string Sound { get; set; }

        /// <summary>
        /// Gets or sets the icon small.
        /// </summary>
        public string IconSmall { get; set; }

        /// <summary>
        /// Gets or sets the icon large.
        /// </summary>
        public string IconLarge { get; set; }

		/// <summary>
		/// Gets or sets the time.
		/// </summary>
		public DateTime Time { get; set; }
    }
}
