using System;
using System.Collections.Generic;

namespace DrataRo.CollectionExtensions
{
    /// <summary>
    /// Null-safe helpers on sequences.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs the action on each item; a null sequence does nothing.
        /// </summary>
        public static void ForEachExt<T>(this IEnumerable<T> source, Action<T> action)
        {
            if (source == null)
            {
                return;
            }

            foreach (var item in source)
            {
                action(item);
            }
        }
    }
}
