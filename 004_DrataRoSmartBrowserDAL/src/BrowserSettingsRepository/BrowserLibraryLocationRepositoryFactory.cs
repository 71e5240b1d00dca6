/*
 * Builds the repository that holds the browser's library location settings, kept in the
 * XMLDataLocationFile.xml application-data file. Construct pairs a full reader of that file with a
 * migration reader for the same file name. It also attaches a factory for a default location
 * chosen by browser type. The repository is read-only for the cloud types SbPublic,
 * SbSourceDependent and SbInserter, and fully writable for every other type.
 */
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.Repository.Data.Xml;
using DrataRo.Repository.Data.Xml.Implemantations;
using DrataRo.Repository.Data.Xml.Interfaces;
using DrataRo.Repository.Repositories;
using DrataRo.Repository.Repositories.Implementations;
using DrataRo.Repository.Repositories.Interfaces;
using DrataRo.SmartBrowser.Models;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.Utilities.AppDomainUtils;
using System.Collections.Generic;

namespace DrataRo.SmartBrowser.DAL.BrowserSettingsRepository
{
    public class BrowserLibraryLocationRepositoryFactory : IFactory<IRepository<BrowserLibraryLocation>>
    {
        private SmartBrowserType _browserType;

        public BrowserLibraryLocationRepositoryFactory(SmartBrowserType browserType)
        {
            this._browserType = browserType;
        }

        public IRepository<BrowserLibraryLocation> Construct()
        {
            string fullFilePath = DrataRo.Utilities.AppDomainUtils.ApplicationData.GetFileName("XMLDataLocationFile.xml", false);

            List<IXmlReader<BrowserLibraryLocation>> additionalXmlReaders = new List<IXmlReader<BrowserLibraryLocation>>()
            {
                new MigrationReaders.XmlLocationReader("XMLDataLocationFile.xml")
            };

            // Example: SbInserter gives true and a read-only repository, while SbLocalInserter
            // gives false and Mode Full, so only non-cloud types can write the file.
            bool isCloud = this._browserType == SmartBrowserType.SbPublic || this._browserType == SmartBrowserType.SbSourceDependent || this._browserType == SmartBrowserType.SbInserter;

            // The migration reader list is passed next to the main reader, along with isCloud, so
            // reading also depends on the browser type.
            IXmlReader<BrowserLibraryLocation> reader = new XmlFullReaderAdditionalReaders<BrowserLibraryLocation>(fullFilePath, additionalXmlReaders, isCloud, true);
            IFactory<BrowserLibraryLocation> defaultBrowserLibraryLocationFactory = new DefaultBrowserLibraryLocationFactory(this._browserType);
            var repo = new XmlFileRepository<BrowserLibraryLocation>
            (
                fullFilePath, 
                reader, 
                defaultBrowserLibraryLocationFactory
            )
            { 
                Mode = isCloud ? RepositoryMode.ReadOnly : RepositoryMode.Full
            };

            return repo;
        }
    }

    internal class DefaultBrowserLibraryLocationFactory : IFactory<BrowserLibraryLocation>
    {
        private SmartBrowserType _browserType;

        public DefaultBrowserLibraryLocationFactory(SmartBrowserType browserType)
        {
            this._browserType = browserType;
        }

        public BrowserLibraryLocation Construct()
        {
            // Only SbLocalInserter yields BrowserLibraryType.Inserter; every other type,
            // SbInserter included, yields Browser.
            return new BrowserLibraryLocation
            {
                BrowserLibraryType = this._browserType == SmartBrowserType.SbLocalInserter ? BrowserLibraryType.Inserter : BrowserLibraryType.Browser
            };
        }
    }
}
