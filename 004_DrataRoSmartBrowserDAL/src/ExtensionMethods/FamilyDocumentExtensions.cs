/*
 * Finds a family parameter described by a ParameterData, preferring its built-in parameter and
 * falling back to its name.
 */
using Autodesk.Revit.DB;
using DrataRo.ElementUtils;
using System;
using DrataRo.SmartBrowser.Models.FamilyLibrary;

namespace DrataRo.SmartBrowser.DAL.ExtensionMethods
{
    public static class FamilyDocumentExtensions
    {
        /// <summary>
        /// Get Parameter from selected Family Document based on ParameterData Object
        /// </summary>
        /// <param name="familyManager">selected Family Document</param>
        /// <param name="pd">ParameterData Object</param>
        /// <returns>Parameter</returns>
        public static FamilyParameter GetParameter(this FamilyManager familyManager, ParameterData pd)
        {
            FamilyParameter parameter = null;

            // Any exception is swallowed and null is returned, because each lookup assigns only
            // when it returns and the name lookup runs only while the result is still null.
            try
            {
                // An INVALID built-in value skips this lookup, and a built-in lookup that finds
                // nothing also falls through to the name lookup.
                if (pd.BuiltInParam != BuiltInParameter.INVALID)
                {
                    parameter = ParameterUtilsAc.GetParameter(familyManager, pd.BuiltInParam);
                }

                if (parameter == null)
                {
                    parameter = ParameterUtilsAc.GetParameter(familyManager, pd.ParameterName);
                }
            }
            catch (Exception)
            {
            }

            return parameter;
        }

    }
}
