using Autodesk.Revit.DB;

namespace DrataRo.Revit.Toolkit.UnitUtilities
{
    /// <summary>
    /// Questions about parameter types and their units.
    /// </summary>
    public static class UnitTypeEnumerator
    {
        /// <summary>
        /// True when parameters of the type carry a display unit (measured values); false for text,
        /// integers, yes/no, materials, links and other types that show no unit.
        /// </summary>
        public static bool HasDisplayUnitType(ParameterType parameterType)
        {
            switch (parameterType)
            {
                case ParameterType.Number:
                case ParameterType.Length:
                case ParameterType.Area:
                case ParameterType.Volume:
                case ParameterType.Angle:
                    return true;
                default:
                    return false;
            }
        }
    }
}
