/*
 * Picks the Localization language once per run from the system language, using the Android locale
 * to detect Hindi and Brazilian Portuguese. InitializeIfNeed sets a static flag first, so later
 * calls return at once. It then maps Unity's SystemLanguage name through a few special cases and
 * falls back to English when the result is not in Localization.knownLanguages.
 */
using UnityEngine;
using System.Linq;

namespace DRARITEC.Config
{
    public static class LocalizationInitializer
    {
        private static bool isInited = false;
        static LocalizationInitializer()
        {
        }

        /// <summary>
        /// Off Android this is always false; on Android it reads the country code from
        /// java.util.Locale.getDefault() and compares it with "BR".
        /// </summary>
        private static bool IsBrazil()
        {
            if (Application.platform != RuntimePlatform.Android)
                return false;

            var clazz   = new AndroidJavaClass("java.util.Locale");
            var locale  = clazz.CallStatic<AndroidJavaObject>("getDefault");
            var country = locale.Call<string>("getCountry");

            return country == "BR";
        }

        /// <summary>
        /// Both parts must match, so Hindi outside India, or English in India, gives false.
        /// </summary>
        private static bool IsHindi()
        {
            if (Application.platform != RuntimePlatform.Android)
                return false;

            var clazz    = new AndroidJavaClass("java.util.Locale");
            var locale   = clazz.CallStatic<AndroidJavaObject>("getDefault");
            var country  = locale.Call<string>("getCountry");
            var language = locale.Call<string>("getLanguage");

            return country == "IN" && language == "hi";
        }

        public static void InitializeIfNeed()
        {
            if (isInited)
                return;

            // The flag is set before any work, so a second call returns early even if a later step
            // throws.
            isInited = true;

            var language = Application.systemLanguage.ToString();

            Debug.Log("Current language is " + language);

            // Hindi is only looked for when Unity reports Unknown, because the Android locale
            // check is used only in that case.
            if (language == "Unknown" && IsHindi())
            {
                language = "Hindi";
            }

            if (language == "Chinese" || language == "ChineseSimplified")
            {
                language = "Chinese (Simplified)";
            }

            // European Portuguese, and Portuguese on any non-Android platform, become English;
            // only a Brazilian Android locale keeps "Portuguese".
            if (language == "Portuguese" && !IsBrazil())
            {
                language = "English";
            }

            // For example, "French" is kept only if it is a known language; any unlisted name ends
            // up as English.
            if (Localization.knownLanguages.Any(l => l == language))
            {
                Localization.language = language;
            }
            else
            {
                Localization.language = "English";
            }
        }
    }
}
