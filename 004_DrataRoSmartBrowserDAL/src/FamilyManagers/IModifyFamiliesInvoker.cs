using System.Collections.Generic;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.SmartBrowser.Models.FamilyLibrary;

namespace DrataRo.SmartBrowser.DAL.FamilyManagers
{
    /// <summary>
    /// Opens the modify-families grid from the browser screen (006), which cannot name the business
    /// logic's invoker.
    /// </summary>
    public interface IModifyFamiliesInvoker
    {
        /// <summary>
        /// Lets the user modify the chosen families of the library (all of them when none is
        /// chosen).
        /// </summary>
        void Invoke(LibraryLocation library, IList<oFamily> families);
    }
}
