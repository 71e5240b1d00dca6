/*
 * Lets hash-based collections compare Revit lines, with equality taken from
 * LineUtils.AreLinesEqual and hashes taken from the text of both endpoints.
 */
using Autodesk.Revit.DB;

using System.Collections.Generic;

namespace DrataRo.Geometry
{
    public class LineComparer : IEqualityComparer<Line>
    {
        public bool Equals(Line x, Line y)
        {
            return LineUtils.AreLinesEqual(x, y);
        }

        public int GetHashCode(Line obj)
        {
            try
            {
                return (CurveUtils.GetEndPoint(obj, 0).ToString()
                    + CurveUtils.GetEndPoint(obj, 1).ToString()).GetHashCode();
            }
            catch { }

            // Used only when reading an endpoint throws; the hash then comes from the line object
            // itself.
            return obj.GetHashCode();
        }
    }
}
