/*
 * Lists the ways two curves can relate, with None as zero and default.
 */
namespace DrataRo.GeometryAnalyzer.Models
{
    public enum CurvesConnectionType
    {
        None = 0,
        AreEqual,
        Common,
    }
}
