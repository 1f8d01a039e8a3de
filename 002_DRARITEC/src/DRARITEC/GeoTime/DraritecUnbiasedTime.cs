using System;

namespace DRARITEC.GeoTime
{
    /// <summary>
    /// The game's clock: the device's time in UTC.
    /// </summary>
    public class DraritecUnbiasedTime
    {
        private static readonly DraritecUnbiasedTime _instance = new DraritecUnbiasedTime();

        public static DraritecUnbiasedTime Instance
        {
            get { return _instance; }
        }

        public DateTime Now()
        {
            return DateTime.UtcNow;
        }
    }
}
