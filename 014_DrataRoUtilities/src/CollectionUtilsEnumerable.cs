using System.Collections;

namespace DrataRo.Utilities
{
    public static partial class CollectionUtils
    {
        /// <summary>
        /// True when the collection is null or yields no items (e.g. an empty HashSet).
        /// </summary>
        public static bool IsNullOrEmpty(IEnumerable collection)
        {
            return collection == null || !collection.GetEnumerator().MoveNext();
        }
    }
}
