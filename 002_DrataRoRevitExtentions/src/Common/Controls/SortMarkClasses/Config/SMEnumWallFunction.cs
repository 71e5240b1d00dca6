using System.Collections.Generic;

namespace DrataRo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>
    /// The marks of a wall enum's values, one for bearing and one for non-bearing walls. Every
    /// value in Names needs an entry in both mark tables.
    /// </summary>
    public class SMEnumWallFunction : SMEnum
    {
        /// <summary>
        /// The display name of each value.
        /// </summary>
        public Dictionary<int, string> Names { get; } = new Dictionary<int, string>();

        /// <summary>
        /// The mark of each value for bearing walls.
        /// </summary>
        public Dictionary<int, string> Marks { get; } = new Dictionary<int, string>();

        /// <summary>
        /// The mark of each value for non-bearing walls.
        /// </summary>
        public Dictionary<int, string> MarksNonBearing { get; } = new Dictionary<int, string>();
    }
}
