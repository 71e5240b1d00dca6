/*
 * Declares a cut parser that carries a test over an element and its cut info, plus a wrapped cut
 * parser.
 */
using DrataRo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using DrataRo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using DrataRo.GeometryAnalyzer.Models;
using System;
using System.Collections.Generic;

namespace DrataRo.GeometryAnalyzer.GeometryParsers.Cuts
{
    public interface IChainedCutParser
    {
        Func<IParsedElement, CutInfo, bool> Predicate { get; set; }
        /// <summary>
        /// This property has the same interface type, so instances can be linked one after another.
        /// </summary>
        IChainedCutParser Next { get; set; }
        ICutParser CutParser { get; set; }

        List<ICut> Calculate(IParsedElement beam, CutInfo cutInfo);
    }
}
