/*
 * Represents one family type with its name, parameters, comparison flags and status for XML
 * serialization. The Family back-reference and FamilyPath are XmlIgnore and are not written.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DrataRo.SmartBrowser.Models.FamilyLibrary
{
    public class oType
    {
        public string Name { get; set; }
        public FamilyComparisionResult comparisionResult;

        [XmlElement(ElementName = "Parameters")]
        public List<ParameterData> Parameters { get; set; }

        [XmlElement(IsNullable = true)]
        public FamilyAndTypeInfo TypeStatus { get; set; }

        [XmlIgnore]
        public oFamily Family { get; set; }

        /// <summary>
        /// XmlSerializer reads a Specified property named after a member to decide whether to write
        /// that member. A null TypeStatus is therefore left out of the XML.
        /// </summary>
        [XmlIgnore]
        public bool TypeStatusSpecified { get { return TypeStatus != null ? true : false; } }

        [XmlIgnore]
        public string FamilyPath { get; set; }

        public ParameterData this[ParameterData pd]
        {
            get
            {
                // The parameter equal to pd is looked up in this type's own list first, then in
                // the family's FamilyParameters. The result is null when neither list has a match
                // or either list is null.
                ParameterData f = Parameters?.Find(p => p.Equals(pd));
                if (f == null && Family != null)
                {
                    f = Family.FamilyParameters?.Find(p => p.Equals(pd));
                }
                return f;
            }
        }
    }
}
