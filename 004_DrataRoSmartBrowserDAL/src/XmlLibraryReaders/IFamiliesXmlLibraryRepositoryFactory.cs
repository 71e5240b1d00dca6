using DrataRo.Repository.Repositories.Interfaces;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.SmartBrowser.Models.FamilyLibrary;

namespace DrataRo.SmartBrowser.DAL.XmlLibraryReaders
{
    /// <summary>
    /// Builds the repository of a library's index for its location.
    /// </summary>
    public interface IFamiliesXmlLibraryRepositoryFactory
    {
        /// <summary>
        /// The repository of the index at the location; null when it cannot be built.
        /// </summary>
        IRepository<Families> Construct(LibraryLocation libraryLocation);
    }
}
