/*
 * ScriptableObject asset that records each Unity quality level's name and antialiasing value;
 * Device reads it to choose a profile. CreateFromQualitySettings builds the record by switching
 * through every level, and Load reads the saved asset from Resources, returning null when it is
 * absent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Unity.Platform
{
    public class QualityLevelData : ScriptableObject
    {
        public const string FileName = "QualityLevelData";

        [Serializable]
        public class QualityLevel
        {
            public string Name;
            public int AntiAliasing;

            /// <summary>
            /// Captures whichever level is active right now, so the caller must switch to the
            /// wanted level first.
            /// </summary>
            public void InitFrimQualitySettings()
            {
                var level = QualitySettings.GetQualityLevel();
                Name = QualitySettings.names[level];
                AntiAliasing = QualitySettings.antiAliasing;
            }
        }

        public QualityLevel[] Levels;

        public static QualityLevelData Load()
        {
            QualityLevelData retVal = (QualityLevelData)Resources.Load(FileName, typeof(QualityLevelData));
            if (retVal == null)
            {
                Debug.Log("Can't load 'QualityLevelData' from resources.");
            }

            return retVal;
        }

        /// <summary>
        /// Creates 'QualityLevelData' from QualitySettings. 
        /// Please dump this data to 'QualityLevelData.asset' and place in a 'Resources' folder!
        /// </summary>
        public static QualityLevelData CreateFromQualitySettings()
        {
            List<QualityLevel> levels = new List<QualityLevel>();

            // The active level is saved here and restored after the loop, because each iteration
            // switches levels to read their values.
            var currQualityLevel = QualitySettings.GetQualityLevel();
            int count = QualitySettings.names.Length;
            for (int i = 0; i < count; i++)
            {
                // Passing true also applies expensive changes such as antialiasing, so the values
                // read next belong to level i.
                QualitySettings.SetQualityLevel(i, true);

                Debug.Log("Dump quality settings: " + QualitySettings.names[i]);
                QualityLevel level = new QualityLevel();
                level.InitFrimQualitySettings();

                levels.Add(level);
            }

            QualitySettings.SetQualityLevel(currQualityLevel);

            QualityLevelData retVal = CreateInstance<QualityLevelData>();
            retVal.Levels = levels.ToArray();

            return retVal;
        }
    }
}
