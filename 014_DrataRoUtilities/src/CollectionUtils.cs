using System.Collections;

namespace DrataRo.Utilities
{
    /// <summary>
    /// Null-safe checks on collections.
    /// </summary>
    public static partial class CollectionUtils
    {
        /// <summary>
        /// True when the list is null or holds no items. Works on any IList, e.g. List&lt;T&gt; or
        /// an array.
        /// </summary>
        public static bool IsNullOrEmptyIList(this IList list)
        {
            return list == null || list.Count == 0;
        }
    }
}
