/*
 * Stores descriptive metadata (version, storage, company, authors, dates, descriptions, size,
 * element count, image) as XML-serializable strings.
 */
using DrataRo.Utilities;
using System;

namespace DrataRo.SmartBrowser.Models.FamilyLibrary
{
    public class XmlInformation
    {
        public XmlInformation()
        {
            // ID is XmlIgnore, so it is never persisted. Every instance, including one produced by
            // deserialization, gets a fresh Guid here.
            ID = Guid.NewGuid();
            // This stamp is overwritten during deserialization when the XML contains DateCreated.
            DateCreated = StringUtils.GetTimestampWithHoursAndMinutes(DateTime.Now, false);
        }

        [System.Xml.Serialization.XmlIgnore]
        public Guid ID { get; set; }

        public string Version { get; set; }
        public string StorageName { get; set; }
        public string CompanyName { get; set; }
        public string PersonCreated { get; set; }
        public string PersonModified { get; set; }
        public string DateCreated { get; set; }
        public string DateModified { get; set; }
        public string ModificationDescription { get; set; }
        public string ShortDescription { get; set; }
        public string FileSizeBytes { get; set; }
        public string NumbOfElements { get; set; }
        public string Image { get; set; }

        public bool IsEmpty()
        {
            // Only these two fields decide emptiness. For example, an object with Version and
            // ShortDescription set but no company or creator still counts as empty.
            return string.IsNullOrEmpty(CompanyName) && string.IsNullOrEmpty(PersonCreated);
        }
    }
}
