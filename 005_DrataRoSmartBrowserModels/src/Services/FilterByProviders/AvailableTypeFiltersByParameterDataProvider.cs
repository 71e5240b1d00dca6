using System.Collections.Generic;
using System.Linq;
using DrataRo.Common.Filtering.Interfaces;
using DrataRo.ElementExtentions;
using DrataRo.SmartBrowser.Models.FamilyLibrary;

namespace DrataRo.SmartBrowser.Models.Services.FilterByProviders
{
    /// <summary>
    /// The values types are sorted and filtered by in Sort &amp; Mark: one reader per library
    /// parameter.
    /// </summary>
    public class AvailableTypeFiltersByParameterDataProvider
    {
        /// <summary>
        /// Readers for the types of the document's library. The values are read as the library
        /// index keeps them (the text the document shows), so nothing is read from the document.
        /// </summary>
        public AvailableTypeFiltersByParameterDataProvider(DocumentContainer document)
        {
        }

        /// <summary>
        /// One reader per parameter, in the order given.
        /// </summary>
        public List<IFilterBy<oType, ParameterData, object>> Provide(IEnumerable<ParameterData> parameters)
        {
            return parameters?.Select(p => (IFilterBy<oType, ParameterData, object>)new TypeFilterByParameterData(p)).ToList()
                   ?? new List<IFilterBy<oType, ParameterData, object>>();
        }
    }

    /// <summary>
    /// Reads one parameter's value from a type: the calculated family and type names from the
    /// type itself, any other parameter through the type's indexer (the type's value, else the
    /// family's); null when the type has none.
    /// </summary>
    public class TypeFilterByParameterData : IFilterBy<oType, ParameterData, object>
    {
        private static readonly ParameterData FamilyName = AdditionalCalculatedParameterDataUtils.ConstructCalculatedFamilyNameParameterData();
        private static readonly ParameterData TypeName = AdditionalCalculatedParameterDataUtils.ConstructCalculatedTypeNameParameterData();

        /// <summary>
        /// A reader of parameter.
        /// </summary>
        public TypeFilterByParameterData(ParameterData parameter)
        {
            FilterBy = parameter;
        }

        /// <summary>
        /// The parameter read.
        /// </summary>
        public ParameterData FilterBy { get; }

        /// <summary>
        /// The type's value of the parameter.
        /// </summary>
        public object GetValue(oType item)
        {
            if (item == null)
            {
                return null;
            }
            if (FamilyName.Equals(FilterBy))
            {
                return item.Family?.FamilyName;
            }
            if (TypeName.Equals(FilterBy))
            {
                return item.Name;
            }
            return item[FilterBy]?.Value;
        }
    }
}
