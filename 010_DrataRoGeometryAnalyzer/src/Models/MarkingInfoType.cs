/*
 * Lists the marking kinds, with Beam as zero and so the default.
 */
namespace DrataRo.GeometryAnalyzer.Models
{
    public enum MarkingInfoType
    {
        Beam = 0,
        Dummy,
    }
}
