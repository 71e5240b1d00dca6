using Autodesk.Revit.DB;
using DrataRo.BimCore.Enums;
using System;
using System.Xml.Serialization;

namespace DrataRo.SmartBrowser.Models.FamilyLibrary
{
    /// <summary>
    /// One parameter of a family or type in the library index, with its value. Two instances are
    /// equal when they name the same parameter (GUID, name and built-in id), whatever their
    /// values, so a parameter met in many families counts once.
    /// </summary>
    public class ParameterData
    {
        public string ParameterName { get; set; }

        /// <summary>
        /// Column name of the parameter in the modify grid (name and GUID).
        /// </summary>
        public string ParameterNameGuid { get; set; }

        public string ParameterGUID { get; set; }

        public ParameterSource Source { get; set; }

        public bool IsFamilyParameter { get; set; }

        public bool isReadOnly { get; set; }

        public string Formula { get; set; }

        public string Value { get; set; }

        public StorageType BuiltInStorageType { get; set; }

        public BuiltInParameter BuiltInParam { get; set; } = BuiltInParameter.INVALID;

        public ParameterType BuiltInParameterType { get; set; }

        /// <summary>
        /// The name shown in parameter lists: the name with its source.
        /// </summary>
        [XmlIgnore]
        public string NameSource
        {
            get { return ParameterName + " (" + Source + ")"; }
        }

        public override bool Equals(object obj)
        {
            ParameterData other = obj as ParameterData;
            return other != null
                && string.Equals(ParameterGUID, other.ParameterGUID, StringComparison.Ordinal)
                && string.Equals(ParameterName, other.ParameterName, StringComparison.Ordinal)
                && BuiltInParam == other.BuiltInParam;
        }

        public override int GetHashCode()
        {
            return (ParameterGUID ?? string.Empty).GetHashCode() ^ (ParameterName ?? string.Empty).GetHashCode() ^ (int)BuiltInParam;
        }
    }
}
