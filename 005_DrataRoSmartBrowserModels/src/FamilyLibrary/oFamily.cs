using System.Collections.Generic;
using System.Xml.Serialization;

namespace DrataRo.SmartBrowser.Models.FamilyLibrary
{
    /// <summary>
    /// One family of a library index. RootFolder, DateModified, Path, PNGPath and DWFXPath are
    /// written first, in that order and never left out (they start empty, not null), because the
    /// fast index reader reads them forward-only from each Family element.
    /// </summary>
    public class oFamily
    {
        [XmlElement(Order = 1)]
        public string RootFolder { get; set; } = "";

        [XmlElement(Order = 2)]
        public string DateModified { get; set; } = "";

        [XmlElement(Order = 3)]
        public string Path { get; set; } = "";

        [XmlElement(Order = 4)]
        public string PNGPath { get; set; } = "";

        [XmlElement(Order = 5)]
        public string DWFXPath { get; set; } = "";

        [XmlElement(Order = 6)]
        public string FamilyName { get; set; }

        [XmlElement(Order = 7)]
        public string Category { get; set; }

        [XmlElement(Order = 8)]
        public int CategoryID { get; set; }

        [XmlElement(Order = 9)]
        public string XMLVersion { get; set; }

        [XmlElement(Order = 10)]
        public string DateCreated { get; set; }

        [XmlElement(Order = 11)]
        public List<ParameterData> FamilyParameters { get; set; } = new List<ParameterData>();

        [XmlElement(Order = 12)]
        public List<oType> Types { get; set; } = new List<oType>();

        /// <summary>
        /// The name shown for the family in lists and reports.
        /// </summary>
        [XmlIgnore]
        public string DisplayName
        {
            get { return FamilyName; }
        }

        /// <summary>
        /// Set when the library is shown (new or just updated families); never stored.
        /// </summary>
        [XmlIgnore]
        public LibraryStatus FamilyUpdateStatus { get; set; }
    }
}
