/*
 * Filters family models by asking the value getter for each family's values and keeping a family
 * when at least one value passes the search filter against the criteria fixed in the constructor.
 */
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.SmartBrowser.Models.FamiliesRepresentation.Searching;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using System.Collections.Generic;
using System.Linq;

namespace DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching
{
    public class FamilyModelSearcher : ISearcher<oFamily>
    {
        private IManyFactory<object, oFamily> _valuesGetter;
        private Common.Filtering.Interfaces.ISearchFilter<object> _searchFilter;
        private object _searchCriteria;

        public FamilyModelSearcher(IManyFactory<object, oFamily> valuesGetter, Common.Filtering.Interfaces.ISearchFilter<object> searchFilter, object searhCriteria)
        {
            _valuesGetter = valuesGetter;
            _searchFilter = searchFilter;
            _searchCriteria = searhCriteria;
        }

        public IEnumerable<oFamily> Search(IEnumerable<oFamily> familyModels)
        {
            // Where is lazy, so Construct and Belongs run only when the result is enumerated. A
            // family whose values are empty is dropped, because Any is false on an empty sequence.
            return familyModels.Where(f => _valuesGetter.Construct(f).Any(s => _searchFilter.Belongs(s, _searchCriteria)));
        }
    }
}
