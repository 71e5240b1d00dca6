/*
 * Holds boolean flags for a comparison result: differing parameter value, type, group, instance or
 * shared state, built-in status, parameter not found, symbol count, and type not found. Every flag
 * starts false.
 */
namespace DrataRo.SmartBrowser.Models.FamilyLibrary
{
    public class FamilyComparisionResult
    {
        public bool differentTypeParameterValue = false;
        public bool differentParameterType = false;
        public bool differentParameterGroup = false;
        public bool differentIsInstance = false;
        public bool differentIsShared = false;
        public bool differentBuiltInParameter = false;
        public bool differentParameterNotFound = false;

        public bool differentSymbolCount = false;

        public bool typeNotFound = false;
    }
}
