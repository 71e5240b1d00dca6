/*
 * Turns feet-and-inches text into separate parts and reads Revit parameter unit descriptions. The
 * two string extensions both split at the apostrophe: the first keeps the feet text, and the
 * second keeps the inches text, rounding any fraction to a whole inch. RemoveInchFeetSymbol strips
 * ' and " and reads an int, returning 0 when that fails. TypeCatalogUtils asks Revit's UnitUtils
 * for type catalog strings and returns a fixed fallback on any exception, and NameParameterType
 * pairs a name with a ParameterType.
 */
using System;
using DrataRo.Revit.Toolkit.UnitUtilities;
namespace DrataRo.Revit.UnitUtilities.HelperUtilities
{
    public static class UnitsHelperUtils
    {
        public static string GetFeetsPartFromFeetFractionalInches(this string value)
        {
            // The "0'" default is returned unless the split gives exactly two tokens, so text with
            // no apostrophe, or with two, gives "0'"; for example "5' 3\"" gives "5'".
            string result = "0'";
            string[] tokens = value.Split('\'');
            if (tokens.Length == 2)
            {
                result = tokens[0].Trim() + "'";
            }

            return result;

        }
        public static string GetInchesPartFromFeetFractionalInches(this string value)
        {
            // For example "5'-3\"" gives tokens[1] "-3\"", and removing the dash leaves "3\"",
            // which is returned as is because it has no slash; input without exactly one
            // apostrophe gives "0\"".
            string result = "0\"";
            string[] tokens = value.Split('\'');
            if (tokens.Length == 2)
            {
                result = tokens[1].Replace("-","").Trim();
                if (result.Contains("/"))
                {
                    // Needs a single space between whole and fraction. For example, "5' 3 1/2\""
                    // splits into "3" and "1/2\"". A fraction alone is read as 0 and the fraction.
                    string[] sInch = (result.Contains(" ") ? result : "0 " + result).Split(' ');
                    // The whole part is stored first so that, if any of the three parses fails,
                    // the result is still the whole inches with a quote mark.
                    result = sInch[0].Trim() + "\"";
                    if(sInch.Length == 2)
                    {
                        string[] tFrac = sInch[1].Split('/');
                        double d1 = 0;
                        double d2 = 0;
                        double d3 = 0;
                        if (double.TryParse(sInch[0].Trim(), out d1) &&
                            double.TryParse(tFrac[0].Replace("/", "").Replace("\"", "").Trim(), out d2) &&
                            double.TryParse(tFrac[1].Replace("/", "").Replace("\"", "").Trim(), out d3) 
                            )
                        {
                            d1 = d1 + (d2 / d3);
                            // Math.Round without a mode rounds halves to even, so "5' 3 1/2\""
                            // gives 3 + 1/2 = 3.5 and then "4\"", but "5' 2 1/2\"" gives 2.5 and
                            // then "2\"".
                            d1 = Math.Round(d1);
                            result = string.Format("{0}\"", (int)d1);
                        }
                    }
                }

            }

            return result;

        }
        public static int RemoveInchFeetSymbol(object value)
        {
            try
            {
                // Only plain integers get through: "12\"" gives 12, while "3.5\"" fails
                // int.TryParse, and a null value throws inside the try; both give 0.
                string str = value.ToString().Replace("'", "").Replace("\"", "").Trim();
                int i1 = 0;
                if (int.TryParse(str, out i1))
                {
                    return i1;
                }
            }
            catch (Exception exc) { }; return 0;
        }
    }

    public class ParamTypeToSpecTypeId
    {
      
    }

    public class TypeCatalogUtils
    {
        public static string ParameterTypeDescription(Autodesk.Revit.DB.Definition parameterDefinition)
        {
            try
            {
                // The catalog string is returned only when both checks pass; a failed check or any
                // exception from the definition or UnitUtils gives "OTHER".
                if (UnitTypeEnumerator.HasDisplayUnitType(
                    parameterDefinition.ParameterType)
                    && Autodesk.Revit.DB.UnitUtils.IsValidUnitType(parameterDefinition.UnitType))
                {
                    return Autodesk.Revit.DB.UnitUtils.GetTypeCatalogString(parameterDefinition.UnitType);
                }

            }
            catch { };

            return "OTHER";



        }
        public static string ParameterUnitsDescription(Autodesk.Revit.DB.FamilyParameter fp)
        {

            try
            {
                // Unlike ParameterTypeDescription, an invalid display unit or an exception gives
                // null here, not "OTHER", so callers must check for null.
                var au =fp.DisplayUnitType;
                if (Autodesk.Revit.DB.UnitUtils.IsValidDisplayUnit(au))
                {
                    return Autodesk.Revit.DB.UnitUtils.GetTypeCatalogString(au);
                }
            }

            catch
            {
            }

            return null;
        }
    }

    /// <summary>
    /// Holds a parameter name together with its Revit ParameterType in public fields; the
    /// parameterless constructor leaves Name null.
    /// </summary>
    public class NameParameterType
    {

        public string Name;
        public Autodesk.Revit.DB.ParameterType Type;
        public NameParameterType() { }
        public NameParameterType(string name, Autodesk.Revit.DB.ParameterType type)
        {
            Name = name;
            Type = type;
        }

    }
}
