using System;
using DRARITEC.Patrol.Data.Definition;
using System.Text;

namespace DRARITEC.Patrol.Helpers
{
    public static class TimeToStringConverter
    {
        /// <summary>
        /// Converting timer in seconds to text with international language symbols
        /// </summary>
        /// <param name="seconds">timer in seconds</param>
        /// <returns>string of the non-zero days, hours, minutes and seconds with localized units</returns>
        public static string SecondsToString(int seconds)
        {
            // Units equal to zero are left out and the parts are joined with no separator: 3725
            // gives 1 with the hour text, 2 with the minute text and 5 with the second text; 3600
            // gives only the hour part. Zero or negative input gives an empty string.
            var builder = new StringBuilder();
            var timeSpan = TimeSpan.FromSeconds(seconds);

            if (timeSpan.Days > 0)
            {
                builder.Append(timeSpan.Days + Localization.Get("SCRIPTABLE_TEXTDB_TEXT_DAY"));
            }
            if (timeSpan.Hours > 0)
            {
                builder.Append(timeSpan.Hours + Localization.Get("SCRIPTABLE_TEXTDB_TEXT_HOUR"));
            }
            if (timeSpan.Minutes > 0)
            {
                builder.Append(timeSpan.Minutes + Localization.Get("SCRIPTABLE_TEXTDB_TEXT_MINUTE"));
            }
            if (timeSpan.Seconds > 0)
            { 
                builder.Append(timeSpan.Seconds + Localization.Get("SCRIPTABLE_TEXTDB_TEXT_SECOND"));
            }

            return builder.ToString();
        }
    }
}
