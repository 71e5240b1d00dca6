using DrataRo.Repository.Repositories.Interfaces;
using DrataRo.SmartBrowser.Models.FamilyLibrary;

namespace DrataRo.SmartBrowser.DAL.FamilyManagers
{
    /// <summary>
    /// Sort &amp; Mark renumbering of a whole library, started from the browser screen (006), which
    /// cannot name the business logic's numberer.
    /// </summary>
    public interface ISortMarkFamiliesNumberer
    {
        /// <summary>
        /// Renumbers the library's types and saves it.
        /// </summary>
        void Renumber(IRepository<Families> library);
    }
}
