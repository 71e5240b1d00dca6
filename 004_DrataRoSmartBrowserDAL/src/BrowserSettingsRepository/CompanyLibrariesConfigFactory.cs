using System.IO;
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.Repository.Data.Xml.Implemantations;
using DrataRo.Repository.Repositories.Implementations;
using DrataRo.Repository.Repositories.Interfaces;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.Utilities.AppDomainUtils;

namespace DrataRo.SmartBrowser.DAL.BrowserSettingsRepository
{
    /// <summary>
    /// Builds the XML repository of the company's library list, which all users of the machine
    /// share: in the component's program data folder, or in the user's application data folder
    /// when none is set.
    /// </summary>
    public class CompanyLibrariesConfigFactory : IFactory<IRepository<BrowserLibrariesConfiguration>>
    {
        private const string FileName = "CompanyLibrariesConfiguration.xml";

        /// <summary>
        /// The repository of CompanyLibrariesConfiguration.xml; an empty list when nothing is stored.
        /// </summary>
        public IRepository<BrowserLibrariesConfiguration> Construct()
        {
            string sharedFolder = ConfigAppDomain.GetComponentProgramDataForlder();
            string fullFilePath = string.IsNullOrEmpty(sharedFolder)
                ? ApplicationData.GetFileName(FileName, false)
                : Path.Combine(sharedFolder, FileName);

            return new XmlFileRepository<BrowserLibrariesConfiguration>(
                fullFilePath,
                new XmlFullReader<BrowserLibrariesConfiguration>(fullFilePath, true),
                new DefaultLibrariesConfigFactory());
        }
    }
}
