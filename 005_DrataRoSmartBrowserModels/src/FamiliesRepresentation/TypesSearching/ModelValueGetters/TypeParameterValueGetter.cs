using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using System.Collections.Generic;

namespace DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.ModelValueGetters
{
    /// <summary>
    /// Gives the value of the named parameter of a type: the type's own parameter, else its
    /// family's. Gives nothing when neither has it.
    /// </summary>
    public class TypeParameterValueGetter : IManyFactory<object, oType>
    {
        private readonly string _parameterName;

        public TypeParameterValueGetter(string parameterName)
        {
            _parameterName = parameterName;
        }

        public IEnumerable<object> Construct(oType type)
        {
            ParameterData parameter = type?.Parameters?.Find(p => p.ParameterName == _parameterName)
                ?? type?.Family?.FamilyParameters?.Find(p => p.ParameterName == _parameterName);
            if (parameter != null)
            {
                yield return parameter.Value;
            }
        }
    }
}
