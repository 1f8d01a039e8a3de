/*
 * Resolves a localization key to text in the device's system language, using the tables of one
 * LocFileSerializer kept for the manager's lifetime. A missing language falls back to Russian and
 * a missing key yields an empty string, each with a logged error. The other three public methods
 * have empty bodies.
 */
using System.Collections.Generic;
using DRARITEC.Patrol.Localizations;
using UnityEngine;

namespace DRARITEC.Patrol.Localizations
{
    public class LocalizationManager : ILocalizationManager
    {
        private readonly LocFileSerializer _locFile;
        private readonly string _defaultLang = SystemLanguage.Russian.ToString();

        public LocalizationManager()
        {
            _locFile = new LocFileSerializer();
        }

        public string GetLocalizedString(string key)
        {
            var currentLanguage = Application.systemLanguage;

            var langStorage = _locFile.GetLocRecords;

            Dictionary<string, string> langRecords = null;

            // Table names are SystemLanguage enum names: a device set to German looks up "German",
            // and if only "Russian" and "English" exist, the Russian table is used.
            if (langStorage.ContainsKey(currentLanguage.ToString()))
            {
                langRecords = langStorage[currentLanguage.ToString()];
            }
            else
            {
                Debug.LogError("Cant find localization language records for key " + currentLanguage);
                // If the Russian table is absent as well, this indexer throws
                // KeyNotFoundException.
                langRecords = langStorage[_defaultLang];
            }
            
            if (langRecords.ContainsKey(key))
            {
                return langRecords[key];
            }

            Debug.LogError("Cant find localization string for key " + key + " in language " + currentLanguage);
            return string.Empty;
        }

        public void ReimportFromXls()
        {
            // do nothing, cuz it's outdated
        }

        public void SetStringsFromParsers(Dictionary<string, string> locs)
        {
            // do nothing, cuz it's outdated
        }

        public void AddNewLocRecord(string key, string value)
        {
        }
    }
}
