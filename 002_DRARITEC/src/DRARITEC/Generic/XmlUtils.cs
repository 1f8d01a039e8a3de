/*
 * Saves and loads objects as XML files with XmlSerializer, building each path from the folder, a
 * slash, the file name and the .xml extension. LoadFile opens the file and passes the stream to
 * ReadFromStream, which deserializes the stream and disposes it.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace DRARITEC.Generic
{
    public class XmlUtils
    {
        const string XmlPostfix = ".xml";

        public static void SaveFile<T>(string path, string filename, T obj) where T : class
        {
            string fullpath = path + "/" + filename + XmlPostfix;

            if (Directory.Exists(path) == false)
                Directory.CreateDirectory(path);

            // FileMode.Create replaces any existing file of the same name.
            using (FileStream file = new FileStream(fullpath, FileMode.Create))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                // Mapping the empty prefix to the empty namespace keeps the serializer from
                // writing the default xsi and xsd namespace declarations on the root element.
                namespaces.Add(string.Empty, string.Empty);
                serializer.Serialize(file, obj, namespaces);
                file.Flush();
                file.Close();
            }
        }

        public static T LoadFile<T>(string path, string filename) where T : class, new()
        {
            string fullpath = path + "/" + filename + XmlPostfix;
            // A missing folder or file is logged to the Unity console and yields null rather than
            // an exception.
            if (Directory.Exists(path) == false || File.Exists(fullpath) == false)
            {
                Debug.LogError( string.Format("Couldn't find file \"{0}\" at \"{1}\"!", filename + XmlPostfix, path) );
                return null;
            }

            var file = new FileStream(fullpath, FileMode.Open);
            return ReadFromStream<T>(file);
        }

        /// <summary>
        /// Takes ownership of the stream and disposes it before returning, so callers must not use
        /// it afterward.
        /// </summary>
        public static T ReadFromStream<T>(Stream stream) where T: class, new()
        {
            using (var file = stream)
            {
                XmlSerializer serializer = new XmlSerializer(typeof (T));
                XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                namespaces.Add(string.Empty, string.Empty);
                // With no resolver, external resources referenced by the document are not loaded.
                var settings = new XmlReaderSettings { XmlResolver = null };
                T result;
                using (var reader = XmlReader.Create(stream, settings))
                {
                    result = ((T) serializer.Deserialize(reader));
                }
                file.Flush();
                file.Dispose();
                return result;
            }
        }
    }
}
