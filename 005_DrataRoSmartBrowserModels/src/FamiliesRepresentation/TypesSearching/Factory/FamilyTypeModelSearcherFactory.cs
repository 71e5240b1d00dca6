using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.Searching;
using DrataRo.SmartBrowser.Models.FamilyLibrary;

namespace DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Factory
{
    /// <summary>
    /// Makes the type searcher of one search from its type getter. Null when the search has no
    /// type getter (it looks at the family only, so every type of a found family stays).
    /// </summary>
    public class FamilyTypeModelSearcherFactory : IFactory<ISearcher<oType>, SearchModel>
    {
        public ISearcher<oType> Construct(SearchModel search)
        {
            if (search.FamilyValueGetterFactory?.TypeValueGetterFactory == null)
            {
                return null;
            }
            return new FamilyTypeModelSearcher(
                search.FamilyValueGetterFactory.TypeValueGetterFactory.Construct(search.SearchCriteria),
                search.SearchFilterFactory.Factory.Construct(search.SearchCriteria),
                search.SearchCriteria);
        }
    }
}
