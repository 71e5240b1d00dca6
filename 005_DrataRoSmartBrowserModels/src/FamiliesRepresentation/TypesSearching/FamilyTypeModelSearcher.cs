/*
 * Filters family type models with the same rule as the family searcher. The value getter yields
 * values for each type, and a type is kept when any of those values satisfies the search filter
 * for the stored criteria.
 */
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.Searching;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using System.Collections.Generic;
using System.Linq;

namespace DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching
{
    public class FamilyTypeModelSearcher : ISearcher<oType>
    {
        private IManyFactory<object, oType> _typeModelValueGetter;
        private Common.Filtering.Interfaces.ISearchFilter<object> _searchFilter;
        private object _searchCriteria;

        public FamilyTypeModelSearcher(IManyFactory<object, oType> typeModelValueGetter, Common.Filtering.Interfaces.ISearchFilter<object> searchFilter,
            object searchCriteria)
        {
            _typeModelValueGetter = typeModelValueGetter;
            _searchFilter = searchFilter;
            _searchCriteria = searchCriteria;
        }

        public IEnumerable<oType> Search(IEnumerable<oType> types)
        {
            // Evaluation is deferred until enumeration. A type with no values is excluded, and
            // Construct runs again for every enumeration of the result.
            return types.Where(t => _typeModelValueGetter.Construct(t).Any(v => _searchFilter.Belongs(v, _searchCriteria)));
        }
    }
}
