using System.IO;
using DrataRo.Repository.Data.Xml.Interfaces;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.Utilities.AppDomainUtils;

namespace DrataRo.SmartBrowser.DAL.BrowserSettingsRepository.MigrationReaders
{
    /// <summary>
    /// Reads the library-type setting where earlier versions kept it: the file of the same name in
    /// the product folder, one level above the current settings folder. It only reads; the current
    /// file takes what it finds on the next save.
    /// </summary>
    public class XmlLocationReader : IXmlReader<BrowserLibraryLocation>
    {
        private readonly string _fileName;

        /// <summary>
        /// Reader of the setting file with this name.
        /// </summary>
        public XmlLocationReader(string fileName)
        {
            _fileName = fileName;
        }

        /// <summary>
        /// The stored setting, or null when the old file is missing or unreadable.
        /// </summary>
        public BrowserLibraryLocation Read()
        {
            try
            {
                string legacyPath = ApplicationData.GetFileNameInToolsFolder(_fileName, false);
                if (File.Exists(legacyPath))
                {
                    return ApplicationData.DeserializeXmlFromPath(typeof(BrowserLibraryLocation), legacyPath, true) as BrowserLibraryLocation;
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// The old file is never written.
        /// </summary>
        public bool Write(BrowserLibraryLocation value)
        {
            return false;
        }
    }
}
