using DrataRo.SmartBrowser.Models.FamilyLibrary;
using System.Collections.Generic;

namespace DrataRo.SmartBrowser.DAL.FamilyManagers
{
    /// <summary>
    /// Argument object for loading familiy types lazily as nodes appear in tree view.
    /// Contains family which should be loaded, and list of types that were found.
    /// </summary>
    public class LoadTypesArgs
    {
        /// <summary>
        /// Family for which we clicked on
        /// </summary>
        public oFamily Family { get; set; }

        /// <summary>
        /// Types found for the family
        /// </summary>
        public List<oType> Types { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadTypesArgs"/> class.
        /// </summary>
        /// <param name="family">Family</param>
        /// <param name="types">Types</param>
        public LoadTypesArgs(oFamily family, List<oType> types)
        {
            // Both values are stored as given, with no null checks.
            Family = family;
            Types = types;
        }
    }
}
