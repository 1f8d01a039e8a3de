/*
 * Builds asset bundle file names and ids from a bundle name, version and platform tag, and builds
 * revision file names from a bundle file name. PlatformString maps Unity platforms to one of three
 * tags and throws NotSupportedException for any other platform, so the name and id builders throw
 * for those platforms too.
 */
using DRARITEC.Generic.Monads;
using System;
using UnityEngine;

namespace DRARITEC.BuildUtils
{
    /// <summary>
    /// Asset bundles helper/support functions.
    /// </summary>
    public class BundlesUtils
    {
        #region Implementation

        /// <summary>
        /// The id has no extension: name "ui" and version "1.0" on Android give "ui.1.0.android",
        /// while the file name pattern adds ".unity3d".
        /// </summary>
        private const string BundleFileIdPattern       = "{0}.{1}.{2}";
        private const string BundleFileNamePattern     = "{0}.{1}.{2}.unity3d"; // assetbundle.version.platform.unity3d
        /// <summary>
        /// Appends ".revision" to whatever is passed, so "ui.1.0.android.unity3d" becomes
        /// "ui.1.0.android.unity3d.revision".
        /// </summary>
        private const string RevisionFileNamePattern   = "{0}.revision"; // assetbundle.version.platform.unity3d.revision

        #endregion // Implementation

        // create bundle file name using name, version and platform
        public static string MakeBundleFileName(string name, string version, RuntimePlatform platform)
        {
            return string.Format(BundleFileNamePattern, name, version, PlatformString(platform));
        }

        // create bundle file id using name, version and platform
        public static string MakeBundleFileId(string name, string version, RuntimePlatform platform)
        {
            return string.Format(BundleFileIdPattern, name, version, PlatformString(platform));
        }

        // create revision file name using bundle file name
        public static string MakeRevisionFileName(string bundleFileName)
        {
            return string.Format(RevisionFileNamePattern, bundleFileName);
        }

        // returns pc/ios/android string by platform
        public static string PlatformString(RuntimePlatform platform)
        {
            switch(platform)
            {
                case RuntimePlatform.IPhonePlayer: return "ios";
                case RuntimePlatform.Android: return "android";
                // Windows, macOS and Linux players and the Windows and macOS editors all share the
                // "pc" tag, so their bundles get identical names.
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.LinuxPlayer:
                    return "pc";
                default:
                    {
                        throw new NotSupportedException("platform=" + Application.platform);
                    }
            }
        }
    }
}
