using System;

namespace DrataRo.Utilities.Extensions
{
    /// <summary>
    /// Comparisons of doubles.
    /// </summary>
    public static class DoubleExtensions
    {
        /// <summary>
        /// True when the two values differ by less than the tolerance (1e-9 unless given), so a
        /// sentinel such as -1.0 is recognised after arithmetic or a round trip through text.
        /// </summary>
        public static bool IsDoubleEqual(this double a, double b, double tolerance = 1e-9)
        {
            return Math.Abs(a - b) < tolerance;
        }
    }
}
