using System.Collections.Generic;

namespace DrataRo.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Dto
{
    /// <summary>
    /// The levels of the families tree, outermost first (BrowserTreeFiltersConfiguration.xml).
    /// </summary>
    public class TreeFiltersConfiguration
    {
        public List<TreeFilter> TreeFilters { get; set; } = new List<TreeFilter>();
    }
}
