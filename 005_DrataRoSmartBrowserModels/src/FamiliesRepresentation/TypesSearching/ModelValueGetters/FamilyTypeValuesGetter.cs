/*
 * Lifts a per-type value getter to a whole family, so a search on a type value, such as the type
 * name, can test a family by all of its types.
 */
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using System.Collections.Generic;
using System.Linq;

namespace DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.ModelValueGetters
{
    /// <summary>
    /// Gives the values the type getter reads from each type of a family.
    /// </summary>
    public class FamilyTypeValuesGetter : IManyFactory<object, oFamily>
    {
        private readonly IManyFactory<object, oType> _typeValuesGetter;

        public FamilyTypeValuesGetter(IManyFactory<object, oType> typeValuesGetter)
        {
            _typeValuesGetter = typeValuesGetter;
        }

        public IEnumerable<object> Construct(oFamily family)
        {
            // A null family or null type list yields nothing rather than throwing.
            return (family?.Types ?? new List<oType>()).SelectMany(t => _typeValuesGetter.Construct(t));
        }
    }
}
