using System.Collections.Generic;

namespace DrataRo.Utilities
{
    /// <summary>
    /// Maps values through a table, e.g. screen colours to the colours of an exported sheet.
    /// </summary>
    public class Transformation<T>
    {
        /// <summary>
        /// Each value and what it maps to.
        /// </summary>
        public Dictionary<T, T> TransformationItems { get; set; } = new Dictionary<T, T>();

        /// <summary>
        /// The mapped value, or the value itself when the table does not hold it.
        /// </summary>
        public T Transform(T value)
        {
            if (value != null && TransformationItems != null && TransformationItems.TryGetValue(value, out T mapped))
            {
                return mapped;
            }
            return value;
        }
    }
}
