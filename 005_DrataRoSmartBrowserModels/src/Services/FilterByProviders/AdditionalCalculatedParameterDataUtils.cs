using DrataRo.BimCore.Enums;
using DrataRo.BimCore.Parameters.Enum;
using DrataRo.SmartBrowser.Models.FamilyLibrary;

namespace DrataRo.SmartBrowser.Models.Services.FilterByProviders
{
    /// <summary>
    /// Builds the parameters the browser calculates instead of reading them from a family. Each
    /// call returns a new instance with the same fixed GUID, so repeated calls compare equal.
    /// </summary>
    public static class AdditionalCalculatedParameterDataUtils
    {
        public static ParameterData ConstructCalculatedFamilyNameParameterData()
        {
            return Construct(CalculatedParameter.FamilyName, "Family Name");
        }

        public static ParameterData ConstructCalculatedTypeNameParameterData()
        {
            return Construct(CalculatedParameter.TypeName, "Type Name");
        }

        public static ParameterData ConstructSortMarkNumberParameterData()
        {
            return Construct(CalculatedParameter.SortMarkNumber, "Sort Mark Number");
        }

        public static ParameterData ConstructByConfigurationParameterData()
        {
            return Construct(CalculatedParameter.ByConfiguration, "By Configuration");
        }

        private static ParameterData Construct(CalculatedParameter kind, string name)
        {
            return new ParameterData()
            {
                ParameterGUID = "Calculated_" + kind,
                ParameterNameGuid = "Calculated_" + kind,
                ParameterName = name,
                Source = ParameterSource.Calculated,
                isReadOnly = true
            };
        }
    }
}
