/*
 * Builds the set of category name and id pairs used by the library's families, one entry per pair
 * the set treats as distinct, and rebuilds it ordered by name with an alphanumeric comparer. Any
 * exception is swallowed, so the caller gets whatever was collected, possibly empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.Utilities.Comparers;

namespace DrataRo.SmartBrowser.DAL.LibraryReaders.LibraryControllers
{
    public class LibraryCategoriesProvider : ILibraryCategoriesProvider
    {
        public async Task<HashSet<CategoryNameAndId>> CollectCategories(Families lib)
        {
            HashSet<CategoryNameAndId> result = new HashSet<CategoryNameAndId>();

            try
            {
                foreach (var item in lib.Family)
                {
                    result.Add(new CategoryNameAndId(item.Category, item.CategoryID));
                }

                // The set is rebuilt from the sorted sequence so that enumeration follows name
                // order, with numeric runs compared as numbers.
                result = new HashSet<CategoryNameAndId>(result.OrderBy(x => x.Name, new AlphanumComparatorFast<string>()));
            }
            catch (Exception)
            {

            }

            return result;
        }
    }
}
