/*
 * Describes a parsed sheet element that adds a contour profile, corner points by frame and a
 * settable list of cuts to the base element members.
 */
using DrataRo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using DrataRo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using DrataRo.GeometryAnalyzer.Models;
using DrataRo.GeometryAnalyzer.ValueObjects;
using System.Collections.Generic;

namespace DrataRo.GeometryAnalyzer.GeometryParsers.PartParsers
{
    public interface IParsedSheat : IParsedElement
    {
        ProfileByVectors ProfileContour { get; set; }
        BoundaryPointsByFrame CornerPoints { get; set; }
        List<ICut> Cuts { get; set; }
    }
}
