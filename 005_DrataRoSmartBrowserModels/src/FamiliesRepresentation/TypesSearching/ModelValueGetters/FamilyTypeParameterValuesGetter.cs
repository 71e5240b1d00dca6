using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.ModelValueGetters
{
    /// <summary>
    /// Gives what the selector reads (a name, a value) from every parameter of a family and of its
    /// types.
    /// </summary>
    public class FamilyTypeParameterValuesGetter : IManyFactory<object, oFamily>
    {
        private readonly Func<ParameterData, object> _selector;

        public FamilyTypeParameterValuesGetter(Func<ParameterData, object> selector)
        {
            _selector = selector;
        }

        public IEnumerable<object> Construct(oFamily family)
        {
            var familyParameters = family?.FamilyParameters ?? new List<ParameterData>();
            var typeParameters = (family?.Types ?? new List<oType>()).SelectMany(t => t.Parameters ?? new List<ParameterData>());
            return familyParameters.Concat(typeParameters).Select(_selector);
        }
    }
}
