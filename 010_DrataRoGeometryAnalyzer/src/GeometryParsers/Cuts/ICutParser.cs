/*
 * Declares the single contract for turning a parsed element and its cut info into a list of cuts.
 */
using DrataRo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using DrataRo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using DrataRo.GeometryAnalyzer.Models;
using System.Collections.Generic;

namespace DrataRo.GeometryAnalyzer.GeometryParsers.Cuts
{
    public interface ICutParser
    {
        List<ICut> Calculate(IParsedElement element, CutInfo cutInfo);
    }
}
