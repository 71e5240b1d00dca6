using DrataRo.Common.Filtering.Interfaces;
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.Searching.Filters.TextFilters;

namespace DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Repositories
{
    /// <summary>
    /// The search the family search window starts with: "contains" on an empty text; the place to
    /// look in is chosen in the window.
    /// </summary>
    public class SearchModelRepository
    {
        public SearchModel Load()
        {
            return new SearchModel
            {
                SearchCriteria = string.Empty,
                SearchFilterFactory = new SearchFilterFactory
                {
                    Name = "Contains",
                    Factory = new ContainsFilterFactory(),
                    Type = SearchFilterFactory.FilterType.Factory
                }
            };
        }

        private class ContainsFilterFactory : IFactory<ISearchFilter<object>, object>
        {
            public ISearchFilter<object> Construct(object argument)
            {
                return new ContainsSearchFilter();
            }
        }
    }
}
