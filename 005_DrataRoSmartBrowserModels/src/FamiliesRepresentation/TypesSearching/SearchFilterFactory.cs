using DrataRo.Common.Filtering.Interfaces;
using DrataRo.Repository.Data.Factory.Interfaces;

namespace DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching
{
    /// <summary>
    /// A named way of comparing values with the search text ("Contains"), given as a factory that
    /// makes the filter from the search criteria.
    /// </summary>
    public class SearchFilterFactory
    {
        public enum FilterType
        {
            Factory
        }

        public string Name { get; set; }

        public IFactory<ISearchFilter<object>, object> Factory { get; set; }

        public FilterType Type { get; set; }
    }
}
