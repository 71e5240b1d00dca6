using DrataRo.Common.Filtering.Interfaces;
using System;

namespace DrataRo.SmartBrowser.Models.FamiliesRepresentation.Searching.Filters.TextFilters
{
    /// <summary>
    /// A value belongs when its text contains the criteria's text, ignoring case. A null value
    /// never belongs; empty criteria match every value.
    /// </summary>
    public class ContainsSearchFilter : ISearchFilter<object>
    {
        public bool Belongs(object value, object criteria)
        {
            if (value == null)
            {
                return false;
            }
            string text = criteria?.ToString() ?? string.Empty;
            return value.ToString().IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
