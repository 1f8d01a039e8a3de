/*
 * String helpers that remove one prefix or suffix and that test for empty, whitespace-only,
 * case-insensitive containment and case-insensitive equality. The Trim and emptiness methods treat
 * null as empty instead of rejecting it.
 */
using System;

namespace DRARITEC.Generic.Extensions
{
    public static class StringExtensions
    {
        public static string TrimStart(this string str, string prefix, 
            StringComparison stringComparision = StringComparison.InvariantCulture)
        {
            if (!String.IsNullOrEmpty(str)
                && str.StartsWith(prefix, stringComparision))
            {
                // Only one occurrence is removed: "abab" with prefix "ab" gives "ab".
                return str.Substring(prefix.Length);
            }

            return str;
        }   

        public static string TrimEnd(this string str, string suffix,
            StringComparison stringComparision = StringComparison.InvariantCulture)
        {
            if (!String.IsNullOrEmpty(str)
                && str.EndsWith(suffix, stringComparision))
            {
                // Example: "file.txt" with suffix ".txt" keeps the first 8 - 4 = 4 characters,
                // "file".
                return str.Substring(0, str.Length - suffix.Length);
            }

            return str;
        }

        public static bool IsNotEmpty(this string str)
        {
            return  !String.IsNullOrEmpty(str);
        }

        public static bool IsEmpty(this string str)
        {
            return String.IsNullOrEmpty(str);
        }

        public static bool IsNotBlank(this string str)
        {
            // Null is not counted as content, and any non-whitespace character proves the string
            // is not blank, so an empty string returns false.
            if (str == null) return false;

            for (var i = 0; i < str.Length; i++)
            {
                if (!Char.IsWhiteSpace(str[i]))
                {
                    return true;
                }
            }

            return false;
        }

        public static bool IsBlank(this string str)
        {
            // IsBlank is the exact negation of IsNotBlank: null, empty and whitespace-only strings
            // are blank.
            if (str == null) return true;

            for (var i = 0; i < str.Length; i++)
            {
                if (!Char.IsWhiteSpace(str[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public static bool ContainsIgnoreCase(this string a, string b)
        {
            // The search is ordinal and ignores case, whereas EqualsIgnoreCase below compares by
            // invariant-culture rules.
            return a.IndexOf(b, StringComparison.OrdinalIgnoreCase) != -1;
        }

        public static bool EqualsIgnoreCase(this string a, string b)
        {
            // A null a throws because it is dereferenced, while a null b just gives false.
            return a.Equals(b, StringComparison.InvariantCultureIgnoreCase);
        }
    }

}
