/*
 * Static helpers that turn objects into indented UTF-8 XML files and back, plus a restore path
 * that reads a controller's saved events from Unity Resources. SaveFile and LoadFile work on plain
 * disk paths and append ".xml" to the filename. LoadFromResources reads a TextAsset whose path is
 * relative to the Resources folder. RestoreSettings joins these to BaseAnimationController: it
 * looks up a proxy file named after the object and copies the events in that file onto the
 * controller.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using UnityEngine;

using DRARITEC.Unity.Extensions;

namespace DRARITEC.Animation
{
    public class AnimationXMLSerializer
    {
        /// <summary>
        /// Starts with "/Resources/" because LoadFromResources strips exactly that prefix; the
        /// remainder, "SavedSettings/CharControllers", is the folder path relative to Resources.
        /// </summary>
        private const string PathToControllerBackups = "/Resources/SavedSettings/CharControllers";
        private const string XmlPostfix = ".xml";

        #region --SERIALIZATION UTILIIZES--

        public static void SaveFile<T>(string path, string filename, T obj)
            where T : class
        {
            // For path "Assets/Saved" and filename "Hero" this gives "Assets/Saved/Hero.xml".
            var fullpath = path + "/" + filename + XmlPostfix;

            if(!Directory.Exists(path))
			{
                Directory.CreateDirectory(path);
			}

            // FileMode.Create truncates an existing file, so each save replaces the previous
            // contents completely.
            using(var fs = new FileStream(fullpath, FileMode.Create))
            {
                var streamReader = new XmlWriterSettings();
                // Keeps the XmlWriter from closing the FileStream, which leaves disposal of the
                // stream to the outer using.
                streamReader.CloseOutput = false;
                streamReader.Encoding = Encoding.UTF8;
                streamReader.OmitXmlDeclaration = false;
                streamReader.Indent = true;

                using(var writer = XmlWriter.Create(fs, streamReader))
                {
                    var xmlSerializer = new XmlSerializer(typeof(T));
                    var xmlns = new XmlSerializerNamespaces();
                    // Mapping an empty prefix to an empty namespace stops the serializer from
                    // adding the default xsi and xsd namespace declarations to the root element.
                    xmlns.Add(string.Empty, string.Empty);
                    xmlSerializer.Serialize(writer, obj, xmlns);

                    fs.Flush();
                    fs.Close();
                }
            }
        }

        public static T LoadFile<T>(string path, string filename)
            where T: class, new()
        {
            var fullpath = path + "/" + filename + XmlPostfix;
            // A missing folder or file is not an error: the caller gets null, the default of a
            // reference type, and must check for it.
            if (!Directory.Exists(path) || !File.Exists(fullpath))
            {
                return default(T);
            }

            T result;
            using (var fs = new FileStream(fullpath, FileMode.Open))
            {
                var xmlSerializer = new XmlSerializer(typeof(T));
                var xmln = new XmlSerializerNamespaces();
                xmln.Add(string.Empty, string.Empty);
                result = xmlSerializer.Deserialize(fs) as T;
                fs.Flush();
                fs.Close();
            }

            return result;
        }

        public static T LoadFromResources<T>(string path, string filename)
            where T : class
        {
            T result;
            // Drops the first 11 characters ("/Resources/".Length), so the path must start with
            // that prefix. "/Resources/SavedSettings/CharControllers" with "Hero" becomes
            // "SavedSettings/CharControllers/Hero". Resources.Load takes the path without an
            // extension, so XmlPostfix is added only to the warning text.
            var fullpath = path.Substring("/Resources/".Length) + "/" + filename;

            var asset = Resources.Load(fullpath, typeof(TextAsset))as TextAsset;
            if(asset == null)
			{
                Debug.LogWarning(string.Format("Couldn't find file \"{0}\" at \"{1}\"!", filename, fullpath+XmlPostfix));
                return null;
            }

            using (TextReader reader = new StringReader(asset.text))
            {
                var xmlSerializer = new XmlSerializer(typeof(T));
                var xmln = new XmlSerializerNamespaces();
                xmln.Add(string.Empty, string.Empty);
                result = xmlSerializer.Deserialize(reader) as T;
            }

            return result;
        }

        public static void BackupSettings<T>(T obj, string name = null)
            where T: class, new()
        {
            
        }

        public static void RestoreSettings<T>(T obj, string name = null)
            where T: class, new()
        {
            // Compares exact types, so it acts only when T is BaseAnimationController itself; the
            // controller's own call passes that type explicitly, even from a subclass.
            if(typeof(T) == typeof(BaseAnimationController))
            {
                var character = obj as BaseAnimationController;
                // An explicit name wins; otherwise the file is looked up by the name that
                // GetPrefabName returns for the controller's game object.
                var path = name ?? character.gameObject.GetPrefabName();

                var result = LoadFromResources<CharacterAnimationControllerXmlProxy>(PathToControllerBackups, path);
                if (result != null)
                    result.LoadSettings(ref character);
            }
        }

        #endregion
    }
}
