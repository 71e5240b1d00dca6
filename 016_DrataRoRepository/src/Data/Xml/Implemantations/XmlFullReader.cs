using System.IO;
using DrataRo.Repository.Data.Xml.Interfaces;
using DrataRo.Utilities.SerializationUtils;

namespace DrataRo.Repository.Data.Xml.Implemantations
{
    /// <summary>
    /// Reads and writes the whole XML file as one serialized T.
    /// </summary>
    public class XmlFullReader<T> : IXmlReader<T>
    {
        /// <summary>
        /// Full path of the XML file.
        /// </summary>
        public string Path { get; }

        /// <summary>
        /// When true, a file whose root does not fit T reads as nothing instead of being tried.
        /// </summary>
        public bool UseCanDeserializeToCheck { get; }

        /// <summary>
        /// Reader of the file at path.
        /// </summary>
        public XmlFullReader(string path, bool useCanDeserializeToCheck = false)
        {
            Path = path;
            UseCanDeserializeToCheck = useCanDeserializeToCheck;
        }

        /// <summary>
        /// The deserialized file, or default(T) when it is missing or unreadable.
        /// </summary>
        public virtual T Read()
        {
            try
            {
                if (!File.Exists(Path))
                {
                    return default(T);
                }
                object value = Serializer.DeserializeXml(typeof(T), Path, false, UseCanDeserializeToCheck);
                return value is T typed ? typed : default(T);
            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// Writes the value as the whole file, creating its folder when missing.
        /// </summary>
        public virtual bool Write(T value)
        {
            string folder = System.IO.Path.GetDirectoryName(Path);
            if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            Serializer.SerializeXml(value, Path);
            return true;
        }
    }
}
