/*
 * Describes one subcategory's name, line color, line weights and material. Every member is
 * serialized as an XML attribute, and both line weights default to 1.
 */
using System.Xml.Serialization;

namespace DrataRo.SmartBrowser.Models.FamilyLibrary
{
    public class SubcategoryInfo
    {
        [XmlAttribute()]
        public string SubCategoryName { get; set; }

        [XmlAttribute()]
        public string LineColor { get; set; }

        [XmlAttribute()]
        public int LineWeight = 1;

        [XmlAttribute()]
        //cut lineweight
        public int LineWeightForCut = 1;

        [XmlAttribute()]
        public string Material { get; set; }
    }
}
