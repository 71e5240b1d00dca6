using System.Collections.Generic;

namespace DrataRo.SmartBrowser.Models.FamilyLibrary
{
    /// <summary>
    /// Category and current type parameters of one row of the modify-families grid.
    /// </summary>
    public class FamilyTypeInfo
    {
        /// <summary>
        /// Null when the row's category is unknown.
        /// </summary>
        public int? CategoryId { get; set; }

        public string CategoryName { get; set; }

        public List<ParameterData> typeParamsCurrent = new List<ParameterData>();
    }
}
