using System.Collections.Generic;
using System.Xml.Serialization;

namespace DrataRo.SmartBrowser.Models.FamilyLibrary
{
    /// <summary>
    /// A library index: its information record and one Family element per family, both direct
    /// children of the root, as the partial and fast readers expect.
    /// </summary>
    [XmlRoot("Families")]
    public class Families
    {
        public XmlInformation XmlInformation { get; set; }

        [XmlElement("Family")]
        public List<oFamily> Family { get; set; } = new List<oFamily>();
    }
}
