using System.Collections.Generic;
using System.Threading.Tasks;
using DrataRo.SmartBrowser.Models.FamilyLibrary;

namespace DrataRo.SmartBrowser.DAL.LibraryReaders.LibraryControllers
{
    /// <summary>
    /// The parameters shown for a library's families.
    /// </summary>
    public interface ILibraryParametersProvider
    {
        /// <summary>
        /// The parameters of the library's families.
        /// </summary>
        Task<HashSet<ParameterData>> CollectLibraryParameters(Families lib);

        /// <summary>
        /// The parameters of these families.
        /// </summary>
        Task<HashSet<ParameterData>> CollectLibraryParameters(List<oFamily> families);
    }
}
