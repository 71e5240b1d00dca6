namespace DrataRo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>
    /// An element parsed from model geometry.
    /// </summary>
    public interface IParsedElement
    {
    }
}

namespace DrataRo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// One cut found on a parsed element.
    /// </summary>
    public interface ICut
    {
    }
}

namespace DrataRo.GeometryAnalyzer.Models
{
    /// <summary>
    /// What a cut parser is told about the cut to compute.
    /// </summary>
    public class CutInfo
    {
    }
}

namespace DrataRo.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// A profile contour given by vectors.
    /// </summary>
    public class ProfileByVectors
    {
    }

    /// <summary>
    /// The corner points of a part in its frame.
    /// </summary>
    public class BoundaryPointsByFrame
    {
    }
}
