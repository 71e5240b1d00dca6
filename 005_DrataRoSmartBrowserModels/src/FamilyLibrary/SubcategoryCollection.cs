/*
 * Wraps a list of subcategory entries. The list has no initializer, so it is null until it is
 * assigned.
 */
using System.Collections.Generic;

namespace DrataRo.SmartBrowser.Models.FamilyLibrary
{
    public class SubcategoryCollection
    {
        public List<SubcategoryInfo> Subcategories { get; set; }
    }
}
