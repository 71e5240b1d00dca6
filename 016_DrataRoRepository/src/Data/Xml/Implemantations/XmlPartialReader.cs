using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using DrataRo.Repository.Data.Xml.Interfaces;

namespace DrataRo.Repository.Data.Xml.Implemantations
{
    /// <summary>
    /// Reads and writes one element of a larger XML file as a serialized T, leaving the rest of
    /// the file as it is: for example the XmlInformation element of a library index.
    /// </summary>
    public class XmlPartialReader<T> : IXmlReader<T>
    {
        private static readonly Dictionary<string, XmlSerializer> Serializers = new Dictionary<string, XmlSerializer>();

        /// <summary>
        /// Full path of the XML file.
        /// </summary>
        public string FilePath { get; }

        /// <summary>
        /// Name of the element that holds the value.
        /// </summary>
        public string ElementName { get; }

        /// <summary>
        /// Reader of the named element of the file at filePath.
        /// </summary>
        public XmlPartialReader(string filePath, string elementName)
        {
            FilePath = filePath;
            ElementName = elementName;
        }

        /// <summary>
        /// The first element of that name (the root itself when it has the name), or default(T)
        /// when the file or the element is missing or unreadable.
        /// </summary>
        public T Read()
        {
            try
            {
                if (string.IsNullOrEmpty(FilePath) || !File.Exists(FilePath))
                {
                    return default(T);
                }
                XElement element = FindElement(XDocument.Load(FilePath));
                if (element == null)
                {
                    return default(T);
                }
                using (var reader = element.CreateReader())
                {
                    return (T)GetSerializer().Deserialize(reader);
                }
            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// Replaces the element in the file (or adds it under the root) with the value; a missing
        /// file is created with the element as its root. IO failures throw.
        /// </summary>
        public bool Write(T value)
        {
            var written = new XDocument();
            using (var writer = written.CreateWriter())
            {
                var namespaces = new XmlSerializerNamespaces();
                namespaces.Add(string.Empty, string.Empty);
                GetSerializer().Serialize(writer, value, namespaces);
            }
            XElement newElement = written.Root;

            if (!File.Exists(FilePath))
            {
                string folder = Path.GetDirectoryName(FilePath);
                if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                new XDocument(newElement).Save(FilePath);
                return true;
            }

            XDocument document = XDocument.Load(FilePath);
            XElement oldElement = FindElement(document);
            if (oldElement == null)
            {
                document.Root.AddFirst(newElement);
            }
            else if (oldElement == document.Root)
            {
                document.Root.ReplaceWith(newElement);
            }
            else
            {
                oldElement.ReplaceWith(newElement);
            }
            document.Save(FilePath);
            return true;
        }

        private XElement FindElement(XDocument document)
        {
            if (document.Root == null)
            {
                return null;
            }
            if (document.Root.Name.LocalName == ElementName)
            {
                return document.Root;
            }
            return document.Root.Descendants().FirstOrDefault(x => x.Name.LocalName == ElementName);
        }

        /// <summary>
        /// One serializer per type and element name: serializers built with a root attribute are
        /// not cached by the framework.
        /// </summary>
        private XmlSerializer GetSerializer()
        {
            string key = typeof(T).FullName + "|" + ElementName;
            lock (Serializers)
            {
                if (!Serializers.TryGetValue(key, out XmlSerializer serializer))
                {
                    serializer = new XmlSerializer(typeof(T), new XmlRootAttribute(ElementName));
                    Serializers[key] = serializer;
                }
                return serializer;
            }
        }
    }
}
