using System.Text;
using UnityEngine;

namespace DRARITEC.BuildUtils
{
    /// <summary>
    /// Text describing the running build, for the log.
    /// </summary>
    public static class BuildInfo
    {
        /// <summary>
        /// One "name = value" entry per line when multiline, otherwise on one line separated by
        /// commas.
        /// </summary>
        public static string AsString(bool multiline)
        {
            var separator = multiline ? "\n" : ", ";
            var sb = new StringBuilder();
            sb.Append("Version = ").Append(Application.version).Append(separator);
            sb.Append("BundleIdentifier = ").Append(Application.bundleIdentifier).Append(separator);
            sb.Append("Platform = ").Append(Application.platform);
            return sb.ToString();
        }
    }
}
