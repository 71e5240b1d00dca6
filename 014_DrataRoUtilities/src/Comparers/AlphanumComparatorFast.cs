using System;
using System.Collections.Generic;

namespace DrataRo.Utilities.Comparers
{
    /// <summary>
    /// Natural order of the items' text: runs of digits compare by their number, so "Door 2"
    /// comes before "Door 10". Null sorts first.
    /// </summary>
    public class AlphanumComparatorFast<T> : IComparer<T>
    {
        private readonly bool _ignoreCase;

        /// <summary>
        /// With ignoreCase the letters compare without regard to case.
        /// </summary>
        public AlphanumComparatorFast(bool ignoreCase = false)
        {
            _ignoreCase = ignoreCase;
        }

        /// <summary>
        /// Compares the two items' ToString() texts chunk by chunk.
        /// </summary>
        public int Compare(T x, T y)
        {
            string s1 = x?.ToString();
            string s2 = y?.ToString();
            if (s1 == null || s2 == null)
            {
                return s1 == null ? (s2 == null ? 0 : -1) : 1;
            }

            int i1 = 0, i2 = 0;
            while (i1 < s1.Length && i2 < s2.Length)
            {
                string chunk1 = NextChunk(s1, ref i1);
                string chunk2 = NextChunk(s2, ref i2);

                int result;
                if (char.IsDigit(chunk1[0]) && char.IsDigit(chunk2[0]))
                {
                    string n1 = chunk1.TrimStart('0');
                    string n2 = chunk2.TrimStart('0');
                    result = n1.Length != n2.Length ? n1.Length.CompareTo(n2.Length) : string.CompareOrdinal(n1, n2);
                }
                else
                {
                    result = string.Compare(chunk1, chunk2, _ignoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture);
                }

                if (result != 0)
                {
                    return result;
                }
            }
            return (s1.Length - i1).CompareTo(s2.Length - i2);
        }

        /// <summary>
        /// The run of digits or of other characters starting at index, which moves past it.
        /// </summary>
        private static string NextChunk(string s, ref int index)
        {
            int start = index;
            bool digits = char.IsDigit(s[index]);
            while (index < s.Length && char.IsDigit(s[index]) == digits)
            {
                index++;
            }
            return s.Substring(start, index - start);
        }
    }
}
