using System.Collections.Generic;
using System.Threading.Tasks;
using DrataRo.SmartBrowser.Models.FamilyLibrary;

namespace DrataRo.SmartBrowser.DAL.LibraryReaders.LibraryControllers
{
    /// <summary>
    /// The categories of a library's families.
    /// </summary>
    public interface ILibraryCategoriesProvider
    {
        /// <summary>
        /// Distinct categories, by name in natural order.
        /// </summary>
        Task<HashSet<CategoryNameAndId>> CollectCategories(Families lib);
    }
}
