namespace DRARITEC.Patrol.VK
{
    using global::AppodealAds.Unity.Api;
    using AppodealAds = global::AppodealAds;

    /// <summary>
    /// Class for use Appodeal  targeting on unity side.
    /// </summary>
    internal static class AppodealVkHelper
    {
        /// <summary>
        /// Parses VK <paramref name="str"/> gender string and create Appodeal Gender enum value from it.
        /// </summary>
        /// <returns>Appodeal gender.</returns>
        public static UserSettings.Gender GetGender(string str)
        {
            // Any value other than "1" or "2", including null, maps to OTHER.
            if (str == "1")
            {
                return AppodealAds.Unity.Api.UserSettings.Gender.FEMALE;
            }

            if (str == "2")
            {
                return AppodealAds.Unity.Api.UserSettings.Gender.MALE;
            }

            return AppodealAds.Unity.Api.UserSettings.Gender.OTHER;
        }

        /// <summary>
        /// Parses VK <paramref name="str"/> personal life string and create Appodeal Relation value from it.
        /// </summary>
        /// <returns>Appodeal relation.</returns>
        public static UserSettings.Relation GetRelation(string str)
        {
            if (str == "1")
            {
                return AppodealAds.Unity.Api.UserSettings.Relation.SINGLE;
            }

            if (str == "2")
            {
                return AppodealAds.Unity.Api.UserSettings.Relation.DATING;
            }

            if (str == "3")
            {
                return AppodealAds.Unity.Api.UserSettings.Relation.ENGAGED;
            }

            if (str == "4")
            {
                return AppodealAds.Unity.Api.UserSettings.Relation.MARRIED;
            }

            // "5" is not handled and falls through to OTHER along with every other unlisted value.
            if (str == "6")
            {
                return AppodealAds.Unity.Api.UserSettings.Relation.SEARCHING;
            }

            return AppodealAds.Unity.Api.UserSettings.Relation.OTHER;
        }

        /// <summary>
        /// Parses VK <paramref name="str"/> occupation string and create Appodeal Occupation value from it.
        /// </summary>
        /// <returns>Appodeal occupation.</returns>
        public static UserSettings.Occupation GetOccupation(string str)
        {
            if (str == "work")
            {
                return AppodealAds.Unity.Api.UserSettings.Occupation.WORK;
            }

            if (str == "school")
            {
                return AppodealAds.Unity.Api.UserSettings.Occupation.SCHOOL;
            }

            if (str == "university")
            {
                return AppodealAds.Unity.Api.UserSettings.Occupation.UNIVERSITY;
            }

            return AppodealAds.Unity.Api.UserSettings.Occupation.OTHER;
        }

        /// <summary>
        /// Gets the smoking, based on VK smoking string value.
        /// </summary>
        /// <returns>The smoking.</returns>
        /// <param name="smoking">Smoking.</param>
        public static UserSettings.Smoking GetSmoking(string smoking)
        {
            //// 1 — резко негативное;
            //// 2 — негативное;
            //// 3 — компромиссное;
            //// 4 — нейтральное;
            //// 5 — положительное. 
            if (smoking == "5")
            {
                return AppodealAds.Unity.Api.UserSettings.Smoking.POSITIVE;
            }

            if (smoking == "3" || smoking == "4")
            {
                return AppodealAds.Unity.Api.UserSettings.Smoking.NEUTRAL;
            }

            // "1", "2", unknown values and null all map to NEGATIVE.
            return AppodealAds.Unity.Api.UserSettings.Smoking.NEGATIVE;
        }

        /// <summary>
        /// Gets the alcohol, based on VK alcohol string value.
        /// </summary>
        /// <returns>The alcohol.</returns>
        /// <param name="alcohol">Alcohol.</param>
        public static UserSettings.Alcohol GetAlcohol(string alcohol)
        {
            //// 1 — резко негативное;
            //// 2 — негативное;
            //// 3 — компромиссное;
            //// 4 — нейтральное;
            //// 5 — положительное. 
            if (alcohol == "5")
            {
                return AppodealAds.Unity.Api.UserSettings.Alcohol.POSITIVE;
            }

            if (alcohol == "3" || alcohol == "4")
            {
                return AppodealAds.Unity.Api.UserSettings.Alcohol.NEUTRAL;
            }

            // "1", "2", unknown values and null all map to NEGATIVE.
            return AppodealAds.Unity.Api.UserSettings.Alcohol.NEGATIVE;
        }
    }
}
