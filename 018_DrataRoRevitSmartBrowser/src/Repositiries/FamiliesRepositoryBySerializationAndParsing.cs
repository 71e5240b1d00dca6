using DrataRo.SmartBrowser.Models.FamilyLibrary;
using System;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace DrataRo.Revit.SmartBrowser.Repositiries
{
    /// <summary>
    /// Reads a library index (Families) from its XML text.
    /// </summary>
    public static class FamiliesRepositoryBySerializationAndParsing
    {
        private static readonly XmlSerializer InformationSerializer = new XmlSerializer(typeof(XmlInformation));
        private static readonly XmlSerializer FamilySerializer = new XmlSerializer(typeof(oFamily), new XmlRootAttribute("Family"));

        /// <summary>
        /// Parses the index with XDocument and takes its XmlInformation and each Family element
        /// apart, so one damaged family entry is left out instead of failing the whole library.
        /// Null when the text is not XML or its root is not Families.
        /// </summary>
        public static Families ParseXMLByXDocumentAndLinque(string xml)
        {
            try
            {
                XDocument document = XDocument.Parse(xml);
                XElement root = document.Root;
                if (root == null || root.Name.LocalName != "Families")
                {
                    return null;
                }

                var families = new Families();
                XElement information = root.Elements().FirstOrDefault(e => e.Name.LocalName == "XmlInformation");
                if (information != null)
                {
                    families.XmlInformation = Deserialize<XmlInformation>(InformationSerializer, information);
                }
                families.Family = root.Elements()
                    .Where(e => e.Name.LocalName == "Family")
                    .Select(e => Deserialize<oFamily>(FamilySerializer, e))
                    .Where(f => f != null)
                    .ToList();
                return families;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static T Deserialize<T>(XmlSerializer serializer, XElement element) where T : class
        {
            try
            {
                using (var reader = element.CreateReader())
                {
                    return serializer.Deserialize(reader) as T;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
