using Autodesk.Revit.DB;

namespace DrataRo.ElementUtils
{
    /// <summary>
    /// Finds parameters of a family document.
    /// </summary>
    public static class ParameterUtilsAc
    {
        /// <summary>
        /// The family's built-in parameter with this id, or null.
        /// </summary>
        public static FamilyParameter GetParameter(FamilyManager familyManager, BuiltInParameter builtInParameter)
        {
            return familyManager?.get_Parameter(builtInParameter);
        }

        /// <summary>
        /// The family's parameter with this name, or null.
        /// </summary>
        public static FamilyParameter GetParameter(FamilyManager familyManager, string parameterName)
        {
            return string.IsNullOrEmpty(parameterName) ? null : familyManager?.get_Parameter(parameterName);
        }
    }
}
