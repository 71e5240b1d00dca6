using System.Collections.Generic;

namespace DrataRo.Utilities
{
    public static partial class CollectionUtils
    {
        /// <summary>
        /// True when the list is null or holds no items; the generic form of IsNullOrEmptyIList.
        /// </summary>
        public static bool IsEmptyIList<T>(this IList<T> list)
        {
            return list == null || list.Count == 0;
        }
    }
}
