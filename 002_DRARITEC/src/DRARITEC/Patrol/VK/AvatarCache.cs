/*
 * Stores avatar textures as PNG files in the app's temporary cache folder. Each image is keyed by
 * the last path segment of its URL. Lookups return a full file path or null, and failures during
 * lookup or saving are logged as warnings instead of being thrown.
 */
namespace DRARITEC.Patrol.VK
{
    using global::System;
    using global::System.IO;

    using UnityEngine;

    public class AvatarCache
    {
        /// <summary>
        /// Computed once, when the class is first used. The constructor makes sure the folder
        /// exists before any read or write.
        /// </summary>
        private static readonly string CacheFolder = Path.Combine(Application.temporaryCachePath, "avatars");

        public AvatarCache()
        {
            if (!Directory.Exists(AvatarCache.CacheFolder))
            {
                Directory.CreateDirectory(AvatarCache.CacheFolder);
            }
        }

        public string TryToFindInCache(string url)
        {
            // Only the file name part of the URL is kept, so two URLs ending in the same file name
            // map to the same cache file.
            var filename = Path.GetFileName(url);
            return GetPathByFilename(filename);
        }

        public void SaveToCache(string url, Texture2D texture)
        {
            var filename = Path.GetFileName(url);
            PutTextureWithFilename(filename, texture);
        }

        public void RemoveFromCache(string url)
        {
            var filename = Path.GetFileName(url);
            var path = GetPathByFilename(filename);
            // GetPathByFilename returns null for a missing file, and File.Exists(null) is false,
            // so removing an uncached avatar does nothing.
            if (File.Exists(path))
            { 
                File.Delete(path); 
            }
        }

        private void PutTextureWithFilename(string filename, Texture2D texture)
        {
            Debug.Log("Put image \"" + filename + "\" to cache");
            // Encoding and writing happen inside the try, so a failed save logs a warning and
            // leaves the caller unaffected.
            try
            {
                var fname = GetFilePath(filename);
                Debug.Log("Saving to file \"" + fname + "\"");

                byte[] bytes = texture.EncodeToPNG();
                File.WriteAllBytes(fname, bytes);
            }
            catch (Exception e)
            {
                Debug.LogWarning("Can't put image \"" + filename + "\" to cache: " + e);
            }
        }

        private string GetPathByFilename(string filename)
        {
            try
            {
                var fname = GetFilePath(filename);

                if (File.Exists(fname))
                {
                    return fname;
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("Can't find file \"" + filename + "\" in cache: " + e);
            }

            return null;
        }

        private static string GetFilePath(string filename)
        {
            var path = Path.Combine(AvatarCache.CacheFolder, filename);
            // A root containing ':' means a drive-letter path. In that case forward slashes from
            // Path.Combine are turned into backslashes so the path uses one separator.
            if (Path.IsPathRooted(path) && Path.GetPathRoot(path).Contains(":"))
            {
                path = path.Replace('/', '\\');
            }

            return path;
        }
    }
}
