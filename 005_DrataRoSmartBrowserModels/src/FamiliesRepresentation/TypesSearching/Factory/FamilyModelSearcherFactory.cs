using DrataRo.Common.Filtering.Interfaces;
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.Searching;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using System.Collections.Generic;
using System.Linq;

namespace DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Factory
{
    /// <summary>
    /// Makes the family searcher of one search: its getter and filter are made from the search
    /// text. With an inner search, a family matches when one of its values matches and the inner
    /// search, its getter made from that value, matches the same family.
    /// </summary>
    public class FamilyModelSearcherFactory : IFactory<ISearcher<oFamily>, SearchModel>
    {
        public ISearcher<oFamily> Construct(SearchModel search)
        {
            var valuesGetter = search.FamilyValueGetterFactory.FamilyValueGetterFactory.Construct(search.SearchCriteria);
            var filter = search.SearchFilterFactory.Factory.Construct(search.SearchCriteria);
            if (search.FamilyValueGetterFactory.InnerSearch == null)
            {
                return new FamilyModelSearcher(valuesGetter, filter, search.SearchCriteria);
            }
            return new FamilyModelSearcher(new MatchedValuesWithInnerSearch(valuesGetter, filter, search.SearchCriteria, search.FamilyValueGetterFactory.InnerSearch), filter, search.SearchCriteria);
        }

        /// <summary>
        /// The family's values that match the outer search and whose inner search matches the
        /// family.
        /// </summary>
        private class MatchedValuesWithInnerSearch : IManyFactory<object, oFamily>
        {
            private readonly IManyFactory<object, oFamily> _valuesGetter;
            private readonly ISearchFilter<object> _filter;
            private readonly object _criteria;
            private readonly SearchModel _innerSearch;

            public MatchedValuesWithInnerSearch(IManyFactory<object, oFamily> valuesGetter, ISearchFilter<object> filter, object criteria, SearchModel innerSearch)
            {
                _valuesGetter = valuesGetter;
                _filter = filter;
                _criteria = criteria;
                _innerSearch = innerSearch;
            }

            public IEnumerable<object> Construct(oFamily family)
            {
                var single = new[] { family };
                return _valuesGetter.Construct(family)
                    .Where(v => _filter.Belongs(v, _criteria))
                    .Where(v => new FamilyModelSearcher(
                        _innerSearch.FamilyValueGetterFactory.FamilyValueGetterFactory.Construct(v),
                        _innerSearch.SearchFilterFactory.Factory.Construct(_innerSearch.SearchCriteria),
                        _innerSearch.SearchCriteria).Search(single).Any());
            }
        }
    }
}
