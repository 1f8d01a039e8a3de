/*
 * Turns strings into numbers and enums. Floats and doubles accept '.' or ',' as the decimal mark,
 * which is rewritten to the current culture's separator before parsing.
 */
using System;
using System.Globalization;

namespace DRARITEC.Generic
{
	public static class Parse
    {
	    public static float ToFloat(string s)
	    {
		    var dec = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
		    // Example: in a culture using ',', "1.5" becomes "1,5"; where the separator is '.',
		    // "1,5" becomes "1.5".
		    s = dec == "," ? s.Replace(".", dec) : s.Replace(",", dec);
		    return float.Parse(s, NumberStyles.Float);
	    }

	    public static double ToDouble(string s)
	    {
		    var dec = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
		    s = dec == "," ? s.Replace(".", dec) : s.Replace(",", dec);
		    return double.Parse(s, NumberStyles.Float);
	    }

	    public static int ToInt(string s)
	    {
		    return int.Parse(s, NumberStyles.Integer);
	    }

        public static T ToEnumFromInt<T>(string str)
        {
            // Enum.ToObject accepts integers with no matching named member.
            return (T)Enum.ToObject(typeof(T), int.Parse(str));
        }

        public static T ToEnum<T>(string str)
        {
            // The true argument makes the name match ignore case.
            return (T)Enum.Parse(typeof(T), str, true);
        }
    }
}
