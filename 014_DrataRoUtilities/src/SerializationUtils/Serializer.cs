using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace DrataRo.Utilities.SerializationUtils
{
    /// <summary>
    /// Writes and reads objects as XML files.
    /// </summary>
    public static class Serializer
    {
        /// <summary>
        /// Writes the object to the file, creating or truncating it.
        /// </summary>
        public static void SerializeXml(object obj, string fullPath)
        {
            var serializer = new XmlSerializer(obj.GetType());
            using (var stream = new FileStream(fullPath, FileMode.Create, FileAccess.Write))
            {
                serializer.Serialize(stream, obj);
            }
        }

        /// <summary>
        /// Reads an object of the type from the file. With useCanDeserializeToCheck, a file whose
        /// root does not fit the type gives null; bad XML throws.
        /// </summary>
        public static object DeserializeXml(Type type, string fullPath, bool showErrors, bool useCanDeserializeToCheck)
        {
            var serializer = new XmlSerializer(type);
            using (var stream = new FileStream(fullPath, FileMode.Open, FileAccess.Read))
            using (var reader = XmlReader.Create(stream))
            {
                if (useCanDeserializeToCheck && !serializer.CanDeserialize(reader))
                {
                    return null;
                }
                return serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// A deep copy made by writing the object as XML and reading it back, so only what the
        /// XmlSerializer writes (public read/write properties and fields) is copied. A null object
        /// gives null.
        /// </summary>
        public static T CloneObjectByXmlSerialization<T>(T obj)
        {
            if (obj == null)
            {
                return default(T);
            }
            var serializer = new XmlSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.Serialize(stream, obj);
                stream.Position = 0;
                return (T)serializer.Deserialize(stream);
            }
        }
    }
}
