/*
 * Formats seconds as zero-padded minutes and seconds, dropping the fraction, so 125.7 becomes
 * 02:05 and 3725 becomes 62:05.
 */
namespace DRARITEC.Patrol.Helpers
{
    public class TimeUtils
    {
        public static string HumanReadableFloatTime(float stateSeconds)
        {
            var sec = (int)stateSeconds;
            var minutes = sec / 60;
            var seconds = sec % 60;

            string readableTime = minutes.ToString("D2") + ":" + seconds.ToString("D2");
            return readableTime;
        }
    }
}
