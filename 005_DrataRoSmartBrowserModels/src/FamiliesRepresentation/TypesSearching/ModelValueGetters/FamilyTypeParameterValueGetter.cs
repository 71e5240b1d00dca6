/*
 * Collects every value a family holds for one named parameter, so a family search can compare them
 * with the search text. The family's own matching parameters come first, then what the type getter
 * gives for each type, in type order; since that getter falls back to the family's parameter, one
 * value can appear more than once.
 */
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using System.Collections.Generic;
using System.Linq;

namespace DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.ModelValueGetters
{
    /// <summary>
    /// Gives the value of the named parameter across a family: the family's own parameter and, from
    /// the type getter, each type's.
    /// </summary>
    public class FamilyTypeParameterValueGetter : IManyFactory<object, oFamily>
    {
        private readonly TypeParameterValueGetter _typeParameterValueGetter;
        private readonly string _parameterName;

        public FamilyTypeParameterValueGetter(TypeParameterValueGetter typeParameterValueGetter, string parameterName)
        {
            _typeParameterValueGetter = typeParameterValueGetter;
            _parameterName = parameterName;
        }

        public IEnumerable<object> Construct(oFamily family)
        {
            // A null family or null list gives no values instead of throwing. Names are compared
            // exactly and case-sensitively.
            var familyValues = (family?.FamilyParameters ?? new List<ParameterData>())
                .Where(p => p.ParameterName == _parameterName)
                .Select(p => (object)p.Value);
            var typeValues = (family?.Types ?? new List<oType>()).SelectMany(t => _typeParameterValueGetter.Construct(t));
            return familyValues.Concat(typeValues);
        }
    }
}
