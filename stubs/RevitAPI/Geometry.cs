// Stand-in for Revit's geometry types (Autodesk.Revit.DB.XYZ, Curve, Line): plain values, no kernel.
using System;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A point or vector in internal units (feet).
    /// </summary>
    public partial class XYZ
    {
        public XYZ() { }

        public XYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public static XYZ Zero => new XYZ(0, 0, 0);

        public double DistanceTo(XYZ other)
        {
            double dx = X - other.X, dy = Y - other.Y, dz = Z - other.Z;
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        public bool IsAlmostEqualTo(XYZ other)
        {
            return DistanceTo(other) < 1e-9;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.000000000}, {1:0.000000000}, {2:0.000000000})", X, Y, Z);
        }
    }

    /// <summary>
    /// A bounded curve given by its two end points.
    /// </summary>
    public abstract partial class Curve
    {
        protected XYZ[] EndPoints = new XYZ[2];

        /// <summary>
        /// Index 0 is the start, 1 the end; any other index throws as Revit does.
        /// </summary>
        public XYZ GetEndPoint(int index)
        {
            if (index != 0 && index != 1)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
            return EndPoints[index];
        }

        public double Length => EndPoints[0].DistanceTo(EndPoints[1]);
    }

    public partial class Line : Curve
    {
        public static Line CreateBound(XYZ start, XYZ end)
        {
            if (start.IsAlmostEqualTo(end))
            {
                throw new ArgumentException("The points are too close.");
            }
            var line = new Line();
            line.EndPoints = new[] { start, end };
            return line;
        }
    }
}
