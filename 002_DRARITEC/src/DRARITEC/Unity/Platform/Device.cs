/*
 * Builds one shared description of the running device. A static constructor reads the model from
 * SystemInfo and fills DeviceSettings with antialiasing, shadow, frame-rate and quality-profile
 * defaults. It then searches a semicolon-separated table in Resources for the model, and passes
 * the first matching row to ReflectionUtils.InitObjectFromDictionary together with Settings. The
 * table lookup runs only after every default has been written.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DRARITEC.Generic;
using UnityEngine;

namespace DRARITEC.Unity.Platform
{
    public class Device
    {
        public string ModelName { get; private set; }
        public OperatingSystem OS { get; private set; }
        public DeviceSettings Settings { get; private set; }

        public static Device Instance { get; private set; }

        /// <summary>
        /// Resources path of the device table: the first line holds the column names, and each
        /// later line is a row of semicolon-separated cells.
        /// </summary>
        private const string DefaultDeviceDatabasePath = "Config/Generated/DeviceDatabase.csv";

        /// <summary>
        /// Runs once, on first use of Device, so Instance is ready before any caller reads it;
        /// Settings is assigned before Init because detection writes straight into it.
        /// </summary>
        static Device()
        {
            Instance = new Device();
            Instance.Settings = new DeviceSettings();
            Instance.Init();
        }

        private void Init()
        {
            AutoDetectCapabilities();

            if (TryLoadFromDeviceDatabase())
            {
                Debug.Log("Loaded additional device information from device database");
            }
        }

        private void AutoDetectCapabilities()
        {
            ModelName = SystemInfo.deviceModel;
            OS = OperatingSystem.Android;

            Settings.EnableAntialiasing = ShouldEnableAntialiasing();

            // Rendered shadows need both render textures and image effects; if either is missing,
            // the multi-blob type is used.
            if (SystemInfo.supportsRenderTextures && SystemInfo.supportsImageEffects)
            {
                Settings.ShadowsType = ShadowsType.Rendered;
            }
            else
            {
                Settings.ShadowsType = ShadowsType.MultiBlob;
            }

            Settings.TargetFPS = 60;

            SelectQualityProfile();
        }

        private void SelectQualityProfile()
        {
            // default to low quality settings
            Settings.QualityProfile = QualitySettings.names[0];

            QualityLevelData qualityLevelData = QualityLevelData.Load();
            if (qualityLevelData == null || qualityLevelData.Levels == null)
                return;

            // Levels are scanned in stored order, and the first with nonzero AntiAliasing wins,
            // but only while antialiasing is enabled. For example, with levels Low(0), Medium(2),
            // High(4) and antialiasing on, Medium is picked; otherwise the index-0 name stays.
            foreach (QualityLevelData.QualityLevel qualityLevel in qualityLevelData.Levels)
            {
                bool enableAA = Settings.EnableAntialiasing;

                if (enableAA && qualityLevel.AntiAliasing != 0)
                {
                    Settings.QualityProfile = qualityLevel.Name;
                    break;
                }
            }
        }

        private bool ShouldEnableAntialiasing()
        {
            return false;
        }

        /// <summary>
        /// Attempts to set the device and graphics quality settings
        /// from the device database (includes overrides for specific models).
        /// </summary>
        private bool TryLoadFromDeviceDatabase()
        {
            var file = Resources.Load(DefaultDeviceDatabasePath, typeof(TextAsset)) as TextAsset;

            if (file == null)
            {
                Debug.LogWarning("Device database not loaded");
                return false;
            }

            StringReader sr = new StringReader(file.text);
            using (sr)
            {
                string line = sr.ReadLine();
                string[] keys = SplitAndTrimLine(line);

                while ((line = sr.ReadLine()) != null)
                {
                    // An empty line splits to an empty array, and TrueForAll on an empty array is
                    // true, so blank lines and separator-only lines are both skipped.
                    var values = SplitAndTrimLine(line);

                    // Empty line
                    if (Array.TrueForAll(values, entry => string.IsNullOrEmpty(entry)))
                        continue;

                    // RegEx trick needed for Unity on the Android platform (STUPID MONO!!!)
                    string name = "^" + FindValue("ModelName", keys, values) + "$";
                    // The ModelName cell acts as a case-insensitive regular expression anchored at
                    // both ends, so a cell ABC-1.* matches model ABC-100; a row without that
                    // column yields ^$. The first matching row ends the search.
                    if (String.Compare(ModelName, name, true) == 0 || Regex.IsMatch(ModelName, name, RegexOptions.IgnoreCase))
                    {
                        var parameters = new System.Collections.Generic.Dictionary<string, string>();
                        // Header names are paired with cells by column index: cells past the
                        // header are dropped, header columns past the row's end are left out, and
                        // a repeated header name makes Dictionary.Add throw.
                        for (int i = 0; i < keys.Length; i++)
                        {
                            if (i < values.Length)
                            {
                                parameters.Add(keys[i], values[i]);
                            }
                        }

                        ReflectionUtils.InitObjectFromDictionary(Settings, parameters);

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Null or empty input gives an empty array rather than a single empty cell.
        /// </summary>
        private static string[] SplitAndTrimLine(string line)
        {
            if (!String.IsNullOrEmpty(line))
            {
                return line.Split(';').Select(entry => entry.Trim()).ToArray();
            }

            return new string[] { };
        }

        /// <summary>
        /// Returns an empty string when the column is absent or the row is too short to reach it.
        /// </summary>
        private static string FindValue(string key, string[] keys, string[] values)
        {
            int index = Array.IndexOf(keys, key);
            return index < 0 || index >= values.Length ? String.Empty : values[index];
        }
    }
}
