/*
 * Serializes a message into a BSON array laid out as name, error string, then each item, and
 * parses that array back into a Message. On reading, the first non-null value becomes the name,
 * the second becomes the error string, and every later non-null value is appended to Items. Input
 * that yields no value at all is rejected with an exception.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;

namespace DRARITEC.GameNetwork
{
    public class PackageConverter : IPackageConverter
    {
        public PackageConverter()
        {
        }

        /// <summary>
        /// Convert message to binary format
        /// </summary>
        /// <param name="package">Message object to convert</param>
        /// <returns>Binary representation message</returns>
        public byte[] ConvertToBytes(IMessageToBsonConvertable package)
        {
            using (var memoryStream = new MemoryStream())
            {
                using (var bsonWriter = new BsonWriter(memoryStream))
                {
                    bsonWriter.WriteStartArray();
                    bsonWriter.WriteValue(package.MessageName);
                    bsonWriter.WriteValue(package.ErrorString);

                    // Items go in list order right after the two header values; their positions
                    // are what the Message getters index.
                    foreach (var item in package.Items)
                    {
                        bsonWriter.WriteValue(item);
                    }

                    bsonWriter.WriteEndArray();
                }
                // Read after the writer is disposed, so everything written has reached the stream;
                // MemoryStream.ToArray still works once the stream is closed.
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Convert from binary format
        /// </summary>
        /// <param name="bytes">Binary representation of the message</param>
        /// <returns>Converted message</returns>
        public IMessageToBsonConvertable ConvertToPackageFromBytes(byte[] bytes)
        {
            using (var memoryStream = new MemoryStream(bytes))
            {
                using (var bsonReader = new BsonReader(memoryStream))
                {
                    // The root is an array, so the reader must be told this before the first Read
                    // or it would expect a document.
                    bsonReader.ReadRootValueAsArray = true;
                    var firstItem = false;
                    var errorItem = false;
                    IMessageToBsonConvertable message = null;

                    while (bsonReader.Read())
                    {
                        // Skips the array start and end tokens, which carry no value, and also
                        // skips null values, so a null shifts every later value one position
                        // earlier.
                        if (bsonReader.Value == null) continue;

                        if (firstItem == false)
                        {
                            message = new Message(bsonReader.Value.ToString());
                            firstItem = true;
                        }
                        else if (errorItem == false)
                        {
                            errorItem = true;
                            message.ErrorString = bsonReader.Value.ToString();
                        }
                        else
                        {
                            message.Items.Add(bsonReader.Value);
                        }
                    }
                
                    // Empty input, or an array holding no non-null value, leaves message unset.
                    if (message == null)
                    {
                        throw new JsonReaderException("can't deserialize message");
                    }
                    return message;
                }
            }
        }
    }
}
