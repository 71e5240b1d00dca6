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
        public oFamily F { get; set; }

        /// <summary>
        /// Types found for the family
        /// </summary>
        public List<oType> T { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadTypesArgs"/> class.
        /// </summary>
        /// <param name="f">Family</param>
        /// <param name="t">Types</param>
        public LoadTypesArgs(oFamily f, List<oType> t)
        {
            // Both values are stored as given, with no null checks.
            F = f;
            T = t;
        }
    }
}
