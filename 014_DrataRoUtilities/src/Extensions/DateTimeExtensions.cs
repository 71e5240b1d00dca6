using System;

namespace DrataRo.Utilities.Extensions
{
    /// <summary>
    /// DateTime comparisons.
    /// </summary>
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Equal to the second: a date stored as text keeps no fractions of a second, so a file time
        /// read back from the library index differs from the file's own time only below one second.
        /// </summary>
        public static bool AreEqual(this DateTime first, DateTime second)
        {
            return Math.Abs((first - second).TotalSeconds) < 1;
        }
    }
}
