/*
 * Loads the Config/Localization JSON from Resources into a map from language name to a key-to-text
 * dictionary. It parses on the first read of GetLocRecords and reuses that result for every later
 * read on the same instance.
 */
using System.Collections.Generic;
using DRARITEC.Patrol.Helpers;
using UnityEngine;

namespace DRARITEC.Patrol.Localizations
{
    public class LocFileSerializer
    {
        private const string FilePath = "Assets/Resources/Config/Localization.json";
        private const string ResourcePath = "Config/Localization";

        public class Localizations
        {
            public Dictionary<string, Dictionary<string, string>> Languages = new Dictionary<string, Dictionary<string, string>>();
        }

        private Localizations _locs;
        public Dictionary<string, Dictionary<string, string>> GetLocRecords
        {
            get
            {
                if (_locs == null)
                {
                    _locs = LoadResource();
                }

                return _locs.Languages;
            }
        }

        /// <summary>
        /// Загрузить локализации из ресурсов
        /// </summary>
        private Localizations LoadResource()
        {
            var json = Resources.Load<TextAsset>(ResourcePath);
            // If the resource is missing, json is null and reading its text throws.
            var processedRes = JsonUtils.GetObjectFromJson<Localizations>(json.text);
            
            // The text asset is released as soon as it is parsed, so only the deserialized
            // dictionaries stay in memory.
            Resources.UnloadAsset(json);

            return processedRes;
        }
    }
}
