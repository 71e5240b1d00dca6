using DrataRo.ElementExtentions;

namespace DrataRo.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Repositories
{
    /// <summary>
    /// The filter factories the families tree can group by, each known by its id.
    /// </summary>
    public partial class FilterFactoryDisplayModelRepository
    {
        /// <summary>
        /// Id of the factory that groups families by category; the default tree uses it.
        /// </summary>
        public static readonly string CategoryFilterFactoryGUID = "3f0a6c52-8d1e-4b7a-9c2e-5b1d7e4a0c91";

        /// <summary>
        /// Repository for the browser of the given Revit session.
        /// </summary>
        public FilterFactoryDisplayModelRepository(DocumentContainer documentContainer)
        {
        }
    }
}
