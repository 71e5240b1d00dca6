using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.SmartBrowser.Models.FamilyLibrary;

namespace DrataRo.SmartBrowser.Models.FamiliesRepresentation.TypesSearching
{
    /// <summary>
    /// A named choice of what to search ("Family Name", "Family Type", "Parameter Name", "Parameter
    /// Value"): factories that make the value getters for families and for types. With an
    /// InnerSearch, a family matches only when the inner search also matches it, its getters made
    /// from the outer value that matched (a parameter name).
    /// </summary>
    public class FamilyValuesGetterFactory
    {
        public enum ValueGetterType
        {
            Factory
        }

        public string Name { get; set; }

        public IFactory<IManyFactory<object, oFamily>, object> FamilyValueGetterFactory { get; set; }

        public IFactory<IManyFactory<object, oType>, object> TypeValueGetterFactory { get; set; }

        public ValueGetterType Type { get; set; }

        public SearchModel InnerSearch { get; set; }
    }
}
