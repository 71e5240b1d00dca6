using Autodesk.Revit.DB;

namespace DrataRo.Geometry
{
    public static class LineUtils
    {
        /// <summary>
        /// True when both lines have the same start and the same end point, in that order, as
        /// LineComparer's hash expects.
        /// </summary>
        public static bool AreLinesEqual(Line first, Line second)
        {
            if (first == null || second == null)
            {
                return first == second;
            }
            return first.GetEndPoint(0).IsAlmostEqualTo(second.GetEndPoint(0))
                && first.GetEndPoint(1).IsAlmostEqualTo(second.GetEndPoint(1));
        }
    }

    public static class CurveUtils
    {
        /// <summary>
        /// The curve's end point at the index; throws for a bad index.
        /// </summary>
        public static XYZ GetEndPoint(Curve curve, int index)
        {
            return curve.GetEndPoint(index);
        }
    }
}
