using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.Repository.Data.Xml.Implemantations;
using DrataRo.Repository.Repositories.Implementations;
using DrataRo.Repository.Repositories.Interfaces;
using DrataRo.SmartBrowser.Models.BrowserSettings;

namespace DrataRo.SmartBrowser.DAL.BrowserSettingsRepository
{
    /// <summary>
    /// Builds the XML repository of the user's library list in the application data folder.
    /// </summary>
    public class LibrariesConfigFactory : IFactory<IRepository<BrowserLibrariesConfiguration>>
    {
        /// <summary>
        /// The repository of BrowserLibrariesConfiguration.xml; an empty list when nothing is stored.
        /// </summary>
        public IRepository<BrowserLibrariesConfiguration> Construct()
        {
            string fullFilePath = DrataRo.Utilities.AppDomainUtils.ApplicationData.GetFileName("BrowserLibrariesConfiguration.xml", false);

            return new XmlFileRepository<BrowserLibrariesConfiguration>(
                fullFilePath,
                new XmlFullReader<BrowserLibrariesConfiguration>(fullFilePath, true),
                new DefaultLibrariesConfigFactory());
        }
    }

    /// <summary>
    /// A configuration without libraries.
    /// </summary>
    internal class DefaultLibrariesConfigFactory : IFactory<BrowserLibrariesConfiguration>
    {
        public BrowserLibrariesConfiguration Construct()
        {
            return new BrowserLibrariesConfiguration();
        }
    }
}
