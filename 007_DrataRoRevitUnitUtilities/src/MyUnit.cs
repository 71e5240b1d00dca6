#region Namespaces
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Visual;

using System;
using System.Collections.Generic;
using System.Linq;

using DrataRo.Utilities.Extensions;

#endregion

namespace DrataRo.Revit.UnitUtilities
{
    /// <summary>
    /// Static unit helpers with two conversion paths. CovertToAPI and CovertFromAPI use the ratio
    /// table in ImperialDutRatio, while the ConvertToInternalUnits and ConvertFromInternalUnits
    /// wrappers use Revit's UnitUtils. Units missing from the table pass through the table path
    /// unchanged.
    /// </summary>
    public static class MyUnit
    {
        /// <summary>
        /// Label first, unit second, as in every list method here. Labels are looked up again on
        /// each call.
        /// </summary>
        public static (string, DisplayUnitType) GetGeneralType()
        {
            return (LabelUtils.GetLabelFor(DisplayUnitType.DUT_GENERAL), DisplayUnitType.DUT_GENERAL);
        }

        /// <summary>
        /// Each call builds and returns a new list, in the order written here.
        /// </summary>
        public static List<(string, DisplayUnitType)> GetPressureUnitTypes()
        {
            return new List<(string, DisplayUnitType)>
            {
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_INCHES_OF_WATER),DisplayUnitType.DUT_INCHES_OF_WATER),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_PASCALS),DisplayUnitType.DUT_PASCALS),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_KILOPASCALS),DisplayUnitType.DUT_KILOPASCALS),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_MEGAPASCALS),DisplayUnitType.DUT_MEGAPASCALS),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_POUNDS_FORCE_PER_SQUARE_INCH),DisplayUnitType.DUT_POUNDS_FORCE_PER_SQUARE_INCH),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_INCHES_OF_MERCURY),DisplayUnitType.DUT_INCHES_OF_MERCURY),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_MILLIMETERS_OF_MERCURY),DisplayUnitType.DUT_MILLIMETERS_OF_MERCURY),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_ATMOSPHERES),DisplayUnitType.DUT_ATMOSPHERES),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_BARS),DisplayUnitType.DUT_BARS)
            };
        }

        public static List<(string, DisplayUnitType)> GetVelocityUnitTypes()
        {
            return new List<(string, DisplayUnitType )>
            {
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_METERS_PER_SECOND), DisplayUnitType.DUT_METERS_PER_SECOND),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_FEET_PER_MINUTE), DisplayUnitType.DUT_FEET_PER_MINUTE),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_CENTIMETERS_PER_MINUTE), DisplayUnitType.DUT_CENTIMETERS_PER_MINUTE)
            };
        }

        public static List<(string, DisplayUnitType)> GetFlowDensityUnitTypes()
        {
            return new List<(string, DisplayUnitType)>
            {
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_CUBIC_FEET_PER_MINUTE_SQUARE_FOOT), DisplayUnitType.DUT_CUBIC_FEET_PER_MINUTE_SQUARE_FOOT),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_LITERS_PER_SECOND_SQUARE_METER), DisplayUnitType.DUT_LITERS_PER_SECOND_SQUARE_METER)
            };
        }

        public static List<(string, DisplayUnitType)> GetFlowUnitTypes()
        {
            return new List<(string, DisplayUnitType)>
            {
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_CUBIC_FEET_PER_MINUTE), DisplayUnitType.DUT_CUBIC_FEET_PER_MINUTE),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_LITERS_PER_SECOND), DisplayUnitType.DUT_LITERS_PER_SECOND),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_CUBIC_METERS_PER_SECOND), DisplayUnitType.DUT_CUBIC_METERS_PER_SECOND),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_CUBIC_METERS_PER_HOUR), DisplayUnitType.DUT_CUBIC_METERS_PER_HOUR),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_GALLONS_US_PER_MINUTE), DisplayUnitType.DUT_GALLONS_US_PER_MINUTE),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_GALLONS_US_PER_HOUR), DisplayUnitType.DUT_GALLONS_US_PER_HOUR)
            };
        }

        public static List<(string, DisplayUnitType)> GetLengthUnitTypes()
        {
            return new List<(string, DisplayUnitType)>
            {
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_DECIMAL_FEET), DisplayUnitType.DUT_DECIMAL_FEET),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES), DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_DECIMAL_INCHES), DisplayUnitType.DUT_DECIMAL_INCHES),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_FRACTIONAL_INCHES), DisplayUnitType.DUT_FRACTIONAL_INCHES),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_METERS), DisplayUnitType.DUT_METERS),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_CENTIMETERS), DisplayUnitType.DUT_CENTIMETERS),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_MILLIMETERS), DisplayUnitType.DUT_MILLIMETERS),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_METERS_CENTIMETERS), DisplayUnitType.DUT_METERS_CENTIMETERS),
            };
        }

        public static List<(string, DisplayUnitType)> GetAreaUnitTypes()
        {
            return new List<(string, DisplayUnitType)>
            {
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_SQUARE_FEET), DisplayUnitType.DUT_SQUARE_FEET),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_SQUARE_INCHES), DisplayUnitType.DUT_SQUARE_INCHES),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_SQUARE_METERS), DisplayUnitType.DUT_SQUARE_METERS),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_SQUARE_CENTIMETERS), DisplayUnitType.DUT_SQUARE_CENTIMETERS),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_SQUARE_MILLIMETERS), DisplayUnitType.DUT_SQUARE_MILLIMETERS),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_ACRES), DisplayUnitType.DUT_ACRES),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_HECTARES), DisplayUnitType.DUT_HECTARES)
            };
        }

        public static List<(string, DisplayUnitType)> GetAngleUnitTypes()
        {
            return new List<(string, DisplayUnitType)>
            {
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_DECIMAL_DEGREES), DisplayUnitType.DUT_DECIMAL_DEGREES),
                (LabelUtils.GetLabelFor(DisplayUnitType.DUT_DEGREES_AND_MINUTES), DisplayUnitType.DUT_DEGREES_AND_MINUTES)
            };
        }

        public static string GetLabel(DisplayUnitType dut)
        {
            return LabelUtils.GetLabelFor(dut);
        }

        public static string GetLabelForMillimeters()
        {
            return LabelUtils.GetLabelFor(DisplayUnitType.DUT_MILLIMETERS);
        }

        public static string GetLabelForDut_Liters_Per_Second()
        {
            return LabelUtils.GetLabelFor(DisplayUnitType.DUT_LITERS_PER_SECOND);
        }

        public static string GetLabelForArea(Document doc)
        {
            // Uses the document's current area display unit, so the label follows the project's
            // unit settings.
            return LabelUtils.GetLabelFor(doc.GetUnits().GetFormatOptions(UnitType.UT_Area).DisplayUnits);
        }

        public static string GetLabelForParameterUnits(Parameter p)
        {
            return LabelUtils.GetLabelFor(p.DisplayUnitType);
        }

        /// <summary>
        /// A null parameter falls back to the General label; the other parameter overloads require
        /// a non-null parameter.
        /// </summary>
        public static string GetLabelForParameterUnitsAndGeneralAsDefault(Parameter p)
        {
            if(p != null)
            {
                return LabelUtils.GetLabelFor(p.DisplayUnitType);
            }

            return LabelUtils.GetLabelFor(DisplayUnitType.DUT_GENERAL);
        }

        public static string GetLabelForParameterUnits(FamilyParameter p)
        {
            return LabelUtils.GetLabelFor(p.DisplayUnitType);
        }

        /// <summary>
        /// Convert the given value to the Revit API uit we dont need to build UnitConverter. 
        /// The Display unit is in control Specified
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="oDocument">The o document.</param>
        /// <param name="ut">The unit type.</param> 
        /// <returns></returns>
		public static double CovertToAPI(double value, Document oDocument, UnitType ut)
        {
            // The display unit is taken from the document for ut, then converted through the ratio
            // table rather than Revit's converter.
            var from = oDocument.GetUnits().GetFormatOptions(ut).DisplayUnits;
            return CovertToAPI(value, from);
        }

        /// <summary>
        /// Convert the given value to the Revit API uit we dont need to build UnitConverter. 
        /// The Display unit is in control Specified
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="from"> Desired Display Unite Type to convert it to Revit API</param>
        /// <returns></returns>
		public static double CovertToAPI(double value, DisplayUnitType from)
        {
            var ratio = ImperialDutRatio(from);
            double normalize;
            switch (from)
            {
                case DisplayUnitType.DUT_FAHRENHEIT:
                    // Fahrenheit is moved to the absolute scale before scaling. 32 °F gives (32 +
                    // 459.67) / 1.8 = 273.15, the same internal value that 0 °C gives below.
                    normalize = ((value + 459.67) / ratio);
                    break;
                case DisplayUnitType.DUT_CELSIUS:
                    // Celsius only shifts, its ratio being 1, so 20 °C is stored as 293.15.
                    normalize = value + 273.15;
                    break;
                case DisplayUnitType.DUT_SLOPE_DEGREES:
                    // Slope in degrees becomes a rise over run ratio: the angle goes to radians
                    // through the degree ratio and then its tangent is taken, so 45 gives 1.0.
                    // Values near 90 grow without bound.
                    normalize = Math.Tan(CovertToAPI(value, DisplayUnitType.DUT_DECIMAL_DEGREES));
                    break;
                default:
                    // Every other unit divides by its table ratio, e.g. 609.6 mm / 304.8 = 2
                    // internal units.
                    normalize = value/ratio;
                    break;
            }

            return normalize;
        }

        /// <summary>
        /// Converts parameter value to API
        /// </summary>
        /// <param name="value">Parameter value</param>
        /// <param name="p">Parameter</param>
        /// <returns></returns>
        public static double ConvertToInternalUnitsParameter(double value, Parameter p)
        {
            // Uses Revit's converter with the parameter's own display unit, unlike CovertToAPI,
            // which uses the ratio table.
            return (UnitUtils.ConvertToInternalUnits(value, p.DisplayUnitType));
        }

        /// <summary>
        /// Converts parameter value to API
        /// </summary>
        /// <param name="value">Parameter value</param>
        /// <param name="p">Parameter</param>
        /// <returns></returns>
        public static double ConvertToInternalUnitsParameter(double value, FamilyParameter p)
        {
            return (UnitUtils.ConvertToInternalUnits(value, p.DisplayUnitType));
        }

        /// <summary>
        /// Converts to API value with Kilonewtons (DUT_KILONEWTONS) as source display unit.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static double ConvertToInternalUnitsKilonewtons(double value)
        {  
            return (UnitUtils.ConvertToInternalUnits(value, DisplayUnitType.DUT_KILONEWTONS));
        }

        /// <summary>
        /// Converts to API value with Millimeters (DUT_MILLIMETERS) as source display unit.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static double ConvertToInternalUnitsMillimeters(double value)
        {
            return (UnitUtils.ConvertToInternalUnits(value, DisplayUnitType.DUT_MILLIMETERS));
        }

        /// <summary>
        /// Converts to API value with length format
        /// </summary>
        /// <param name="value">Valur in document units</param>
        /// <param name="doc">Document where value is getting converted to API value</param>
        /// <returns></returns>
        public static double ConvertLengthToApiFromVisibleStringValue(string value, Document doc)
        {
            // The success flag is dropped, so unparsable text and a real zero both return 0.
            var converted = false;
            return ConvertToApiFromVisibleStringValue(value, doc, UnitType.UT_Length, ref converted);
        }

        /// <summary>
        /// Converts to API value with angle format
        /// </summary>
        /// <param name="value">Valur in document units</param>
        /// <param name="doc">Document where value is getting converted to API value</param>
        /// <param name="converted">Was conversion succefull?</param>
        /// <returns></returns>
        public static double ConvertAngleToApiFromVisibleStringValue(string value, Document doc, ref bool converted)
        {
            return ConvertToApiFromVisibleStringValue(value, doc, UnitType.UT_Angle, ref converted);
        }

        /// <summary>
        /// Converts to API value with area format
        /// </summary>
        /// <param name="value">Valur in document units</param>
        /// <param name="doc">Document where value is getting converted to API value</param>
        /// <param name="converted">Was conversion successfull?</param>
        /// <returns></returns>
        public static double ConvertAreaToApiFromVisibleStringValue(string value, Document doc, ref bool converted)
        {
            return ConvertToApiFromVisibleStringValue(value, doc, UnitType.UT_Area, ref converted);
        }

        /// <summary>
        /// Converts to API value in the format of the given unit type
        /// </summary>
        /// <param name="value">Value in document's units</param>
        /// <param name="doc">Document where value is getting converted to API value</param>
        /// <returns></returns>
        public static double ConvertToApiFromVisibleStringValue(string value, Document doc, UnitType unitType)
        {
            var converted = false;
            return ConvertToApiFromVisibleStringValue(value, doc, unitType, ref converted);
        }

        /// <summary>
        /// Converts to API value in length format
        /// </summary>
        /// <param name="value">Value in document's units</param>
        /// <param name="doc">Document where value is getting converted to API value</param>
        /// <param name="converted">Was conversion succefull?</param>
        /// <returns></returns>
        public static double ConvertLengthToApiFromVisibleStringValue(string value, Document doc, ref bool converted)
        {
            return ConvertToApiFromVisibleStringValue(value, doc, UnitType.UT_Length, ref converted);
        }

        /// <summary>
        /// Converts to API value in the format of the given unit type
        /// </summary>
        /// <param name="value">Value in document's units</param>
        /// <param name="doc">Document where value is getting converted to API value</param>
        /// <param name="converted">Was conversion succefull?</param>
        /// <returns></returns>
        public static double ConvertToApiFromVisibleStringValue(string value, Document doc, UnitType unitType, ref bool converted)
        {
            var result = 0.0;
            try
            {
                // Empty, whitespace and null text return 0 without reaching the parser. Parsing
                // follows the document's unit settings for unitType.
                if (!string.IsNullOrWhiteSpace(value) && UnitFormatUtils.TryParse(doc.GetUnits(), unitType, value, out result))
                {
                    // converted is only ever set true here. A failed parse leaves it as the caller
                    // passed it, so callers start it at false; an exception sets it false.
                    converted = true;
                }
            }
            catch
            {
                converted = false;
            }
            return result;
        }

        /// <summary>
        /// Convert the given value from (Revit API unit) to the DisplayUnitType we need.
        /// No need to build UnitConverter
        /// The Display unit is in control Specified
        /// </summary>
        /// <param name="value">Revit API unit for UnitsyType </param>
        /// <param name="dut">DisplayUnitType we need from Revit API unit</param>
        public static double ConvertFromInternalUnits(double value, DisplayUnitType dut)
        {
             return UnitUtils.ConvertFromInternalUnits(value, dut);
        }

        /// <summary>
        /// Converts the from internal units for UnitType Length.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="doc">The doc.</param>
        /// <returns></returns>
        public static double ConvertFromInternalUnitsLength(double value, Document doc)
        {
            var dut = doc.GetUnits().GetFormatOptions(UnitType.UT_Length).DisplayUnits;
            return UnitUtils.ConvertFromInternalUnits(value, dut);
        }

        /// <summary>
        /// Converts the from internal units for UnitType Area.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="doc">The doc.</param>
        /// <returns></returns>
        public static double ConvertFromInternalUnitsArea(double value, Document doc)
        {
            var dut = doc.GetUnits().GetFormatOptions(UnitType.UT_Area).DisplayUnits;
            return UnitUtils.ConvertFromInternalUnits(value, dut);
        }

        /// <summary>
        /// Converts the from internal units.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="p">The p.</param>
        /// <returns></returns>
        public static double ConvertFromInternalUnitsParameter(double value, Parameter p)
        {
            var dut = p.DisplayUnitType;
            return UnitUtils.ConvertFromInternalUnits(value, dut);
        }

        /// <summary>
        /// Converts from API value to  DisplayUnitType.Millimeters
        /// </summary>
        /// <param name="value">The value in API</param>
        /// <returns></returns>
        public static double ConvertFromInternalUnitsToMillimeters(double value)
        {
            return UnitUtils.ConvertFromInternalUnits(value, DisplayUnitType.DUT_MILLIMETERS);
        }

        /// <summary>
        /// Converts from API value to DisplayUnitType.SquareMillimeters
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static double ConvertFromInternalUnitsToSQUAREMILLIMETERS(double value)
        {
            return UnitUtils.ConvertFromInternalUnits(value, DisplayUnitType.DUT_SQUARE_MILLIMETERS);
        }

        /// <summary>
        /// Converts from API value to Cubic Millimeters.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static double ConvertFromInternalUnitsToCUBICMILLIMETERS(double value)
        {
            return UnitUtils.ConvertFromInternalUnits(value, DisplayUnitType.DUT_CUBIC_MILLIMETERS);
        }

        /// <summary>
        /// Converts from API value to DisplayUnitType.DecimalInches
        /// </summary>
        /// <param name="value">Revit API unit for UnitsyType Length</param>
        /// <returns></returns>
        public static double ConvertFromInternalUnitsToDecimalInches(double value)
        {
          return UnitUtils.ConvertFromInternalUnits(value, DisplayUnitType.DUT_DECIMAL_INCHES);
        }

        /// <summary>
        /// Convert the given value from (Revit API unit) to the DisplayUnitType we need.
        /// We need to build UnitConverter
        /// The Display unit is in control Specified
        /// </summary>
        /// <param name="to">DisplayUnitType we need from Revit Api unit as DisplayUnitType</param>
        /// <param name="value">Value in Revit API Unit</param>
        /// <returns></returns>
        public static double CovertFromAPI(DisplayUnitType to, double value)
        {
            var ratio = ImperialDutRatio(to);
            double normalize;
            switch (to)
            {
                case DisplayUnitType.DUT_FAHRENHEIT:
                    // Undoes the Fahrenheit step: 273.15 * 1.8 - 459.67 = 32.
                    normalize = (value * ratio) - 459.67;
                    break;
                case DisplayUnitType.DUT_CELSIUS:
                    normalize = value - 273.15;
                    break;
                case DisplayUnitType.DUT_SLOPE_DEGREES:
                    // Inverse of the slope case: atan turns the ratio back into radians and the
                    // degree ratio scales them, so 1.0 gives 45.
                    var internalValue = Math.Atan(value);
                    normalize = CovertFromAPI(DisplayUnitType.DUT_DECIMAL_DEGREES, internalValue);
                    break;
                default:
                    normalize = value * ratio;
                    break;
            }

            return normalize;
        }
        /// <summary>
        /// Convert the given value from (Revit API unit) to the DisplayUnitType we need.
        /// We need to build UnitConverter
        /// The Display unit is in control Specified
        /// </summary>
        /// <param name="oDocument">The o document.</param>
        /// <param name="ut">Type of the unit.</param>
        /// <param name="value">Value in Revit API Unit.</param>
        /// <returns></returns>
		public static double CovertFromAPI(Document oDocument, UnitType ut, double value)
        {
            var to = oDocument.GetUnits().GetFormatOptions(ut).DisplayUnits;
            return CovertFromAPI(to, value);
        }
        /// <summary>
        /// Convert the given value from (Revit API unit) to the DisplayUnitType we need.
        /// No need to build UnitConverter
        /// The Display unit is in control Specified
        /// </summary>
        /// <param name="oDocument">The o document.</param>
        /// <param name="ut">The unit type.</param>
        /// <param name="value">Value in Revit API Unit.</param>
        /// <param name="decimals">How many decimals.</param>
        /// <returns></returns>
        public static double CovertFromAPI(Document oDocument, UnitType ut, double value, int decimals)
        {
            // Math.Round sends halves to even: 0.125 at 2 decimals gives 0.12.
            return Math.Round(CovertFromAPI(oDocument, ut, value), decimals);
        }

        /// <summary>
        /// Converts to millimeters from API with rounding.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <param name="document">The document.</param>
        /// <param name="useDisplayUnitsForConversion">If set to true the default display unit rounding for current document display unit system will be used or specified round of value.</param>
        /// <param name="roundOf">if set to <c>true</c> [round of].</param>
        /// <returns>
        /// Converted value.
        /// </returns>
        public static double ConvertToMillimetersFromApiWithRounding(double number, Document document, bool useDisplayUnitsForConversion = true, bool roundOf = true)
        {
            // With the default flags the value is converted to millimetres. Only
            // useDisplayUnitsForConversion = false uses the document's length display unit instead.
            return ConvertFromApiWithRounding(number, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, document, useDisplayUnitsForConversion, roundOf);
        }

        /// <summary>
        /// Converts to decimal degrees from API with rounding.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <param name="document">The document.</param>
        /// <param name="useDisplayUnitsForConversion">If set to true the default display unit rounding for current document display unit system will be used or specified round of value.</param>
        /// <param name="roundOf">if set to <c>true</c> [round of].</param>
        /// <returns>
        /// Converted value.
        /// </returns>
        public static double ConvertToDecimalDegreesFromApiWithRounding(double number, Document document, bool useDisplayUnitsForConversion = true, bool roundOf = true)
        {
            // With the default flags the value is converted to decimal degrees. Only
            // useDisplayUnitsForConversion = false uses the document's angle display unit instead.
            return ConvertFromApiWithRounding(number, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, document, useDisplayUnitsForConversion, roundOf);
        }

        /// <summary>
        /// Converts to HVAC duct size concrete from API with rounding.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <param name="document">The document.</param>
        /// <param name="useDisplayUnitsForConversion">If set to true the default display unit rounding for current document display unit system will be used or specified round of value.</param>
        /// <param name="roundOf">if set to <c>true</c> [round of].</param>
        /// <returns>Converted value.</returns>
        public static double ConvertToHVACDuctSizeFromApiWithRounding(double number, Document document, bool useDisplayUnitsForConversion = false, bool roundOf = true)
        {
            // The duct-size unit is read here, yet with the default flag the conversion reads the
            // document's unit for UT_HVAC_DuctSize again. The value read here is used directly
            // only when that flag is true.
            var dut = document.GetUnits().GetFormatOptions(UnitType.UT_HVAC_DuctSize).DisplayUnits;
            return ConvertFromApiWithRounding(number, dut, UnitType.UT_HVAC_DuctSize, document, useDisplayUnitsForConversion, roundOf);
        }

        /// <summary>
        /// Converts to length To millimeters or decimal inches from API with rounding.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <param name="document">The document.</param>
        /// <param name="useDisplayUnitsForConversion">If set to true the default display unit rounding for current document display unit system will be used or specified round of value.</param>
        /// <param name="roundOf">if set to <c>true</c> [round of].</param>
        /// <returns></returns>
        public static double ConvertToLengthToMillimetersOrDecimalInchesFromApiWithRounding(double number, Document document, bool useDisplayUnitsForConversion = true, bool roundOf = true)
        {
            // Decimal inches for imperial documents and millimetres otherwise, unless
            // useDisplayUnitsForConversion is false. The decimal count always
            // comes from the document's length accuracy.
            return ConvertFromApiWithRounding(number, MyUnit.GetLengthDisplayUnitTypeMillimetersOrDecmalInches(document), UnitType.UT_Length, document, useDisplayUnitsForConversion, roundOf);
        }

        /// <summary>
        /// Converts angle from API with rounding.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <param name="document">The document.</param>
        /// <returns></returns>
        public static double ConvertAngleFromApiWithRounding(double number, Document document)
        {
            var dut = document.GetUnits().GetFormatOptions(UnitType.UT_Angle).DisplayUnits;
            return ConvertFromApiWithRounding(number, dut, UnitType.UT_Angle, document, false, true);
        }

        /// <summary>
        /// Converts the value from Api with rounding to document's corresponding unit type's display unit
        /// </summary>
        /// <param name="number">The number.</param>
        /// <param name="ut">The unit type.</param>
        /// <param name="document">The document.</param>
        /// <returns></returns>
        public static double ConvertFromApiWithRounding(double number, UnitType ut, Document document)
        {
            var dut = document.GetUnits().GetFormatOptions(ut).DisplayUnits;
            return ConvertFromApiWithRounding(number, dut, ut, document, false, true);
        }

        /// <summary>
        /// Converts from API with rounding based on specified Unit Type and Display Unit Type.
        /// Rounding is based on Rounding property of the corresponding Unit type display units.
        /// </summary>
        /// <param name="number">Number in API unit.</param>
        /// <param name="displayUnitType">Type of the display unit.</param>
        /// <param name="ut">The unit type.</param>
        /// <param name="document">The current document.</param>
        /// <param name="useDisplayUnitsForConversion">If set to true the default display unit rounding for current document display unit system will be used or specified round of value.</param>
        /// <param name="roundOf">if set to <c>true</c> [round of].</param>
        /// <returns></returns>
        public static double ConvertFromApiWithRounding(double number, DisplayUnitType displayUnitType, UnitType ut, Document document, bool useDisplayUnitsForConversion = false, bool roundOf = true)
        {
            try
            {
                // This is read before the null check. With a null document it yields 2 and the
                // method then falls through to the unconverted result at the end.
                var rounding = MyUnit.GetDisplayUnitRounding(ut, document);

                var convertedValue = 0.0;
                if (document != null)
                {
                    // By default the document's display unit for ut drives the conversion and
                    // displayUnitType is ignored. Only useDisplayUnitsForConversion = true
                    // converts into displayUnitType, through the ratio table. In both cases the
                    // number of decimals comes from the document's accuracy for ut.
                    if (!useDisplayUnitsForConversion)
                    {
                        convertedValue = MyUnit.CovertFromAPI(document, ut, number);
                    }
                    else
                    {
                        convertedValue = MyUnit.CovertFromAPI(displayUnitType, number);
                    }

                    // With a zero-decimal accuracy, roundOf first snaps to a whole number through
                    // RoundOff. Without roundOf one decimal is kept instead, so 12.46 gives 12.5
                    // rather than 12.
                    if (roundOf && rounding == 0)
                    {
                        convertedValue = MyUnit.RoundOff(convertedValue, 1);
                    }
                    else if (!roundOf && rounding == 0)
                    {
                        rounding = 1;
                    }

                    // The 1e-15 nudge lets a value on, or a hair under, a midpoint round up
                    // instead of to the even digit. For example, 0.125 at 2 decimals gives 0.13
                    // instead of 0.12. Above a magnitude of about 16 the addition is lost to
                    // double precision and has no effect.
                    return Math.Round(convertedValue + 0.000000000000001, rounding);
                }
            }
            catch (Exception)
            {
                
            }

            // Reached for a null document or any failure: the API value itself, not converted,
            // rounded to 2 decimals.
            return Math.Round(number, 2);
        }

        /// <summary>
        /// Converts the value from Api with rounding to document's corresponding unit type's display unit
        /// </summary>
        /// <param name="number">The number.</param>
        /// <param name="document">The document.</param>
        /// <returns></returns>
        public static double CovertFromApiWithRoundingLengthOnly(double number, Document document)
        {
            try
            {
                var rounding = MyUnit.GetDisplayUnitRounding(UnitType.UT_Length, document);

                var convertedValue = 0.0;
                if (document != null)
                {
                    convertedValue = UnitsFromApiConversionExtensionMethods.Document_Length_DUT_FromApi(number, document);

                    // A zero-decimal accuracy always snaps to a whole number here; there is no
                    // roundOf switch.
                    if (rounding == 0)
                    {
                        convertedValue = MyUnit.RoundOff(convertedValue, 1);
                    }

                    return Math.Round(convertedValue + 0.000000000000001, rounding);
                }
            }
            catch (Exception)
            {

            }

            // A null document or any failure returns the unconverted value rounded to 2 decimals.
            return Math.Round(number, 2);
        }

        /// <summary>
        /// Converts from API with rounding by using Revit Converter
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <param name="roundImperialFractional">if set to <c>true</c> [round imperial fractional].</param>
        /// <returns>Converted value.</returns>
        public static double CovertFromApiWithRounding(Parameter parameter, bool roundImperialFractional = false)
        {
            try
            {
                var rounding = 2;

                var convertedValue = 0.0;
                if (parameter != null && parameter.StorageType == StorageType.Double)
                {
                    // Plain numbers carry no unit, so the stored double is used as is, and a
                    // parameter without a value leaves 0.
                    if (parameter.Definition.UnitType == UnitType.UT_Number)
                    {
                        if (parameter.HasValue)
                        {
                            convertedValue = parameter.AsDouble();
                        }
                    }
                    else
                    {
                        convertedValue = UnitsFromApiConversionExtensionMethods.To_Parameter_Dut(parameter.AsDouble(), parameter);

                        try
                        {
                            var isFractional = MyUnit.IsFractional(parameter.DisplayUnitType);
                            if (!isFractional)
                            {
                                // Delegates with the default flags, so the document's display unit
                                // for the parameter's unit type drives the conversion, not
                                // parameter.DisplayUnitType.
                                return MyUnit.ConvertFromApiWithRounding(parameter.AsDouble(), parameter.DisplayUnitType, parameter.Definition.UnitType, parameter.Element.Document);
                            }
                            else if (isFractional && roundImperialFractional && parameter.Definition.UnitType != UnitType.UT_Undefined)
                            {
                                var unitManager = parameter.Element.Document.GetUnits();
                                FormatOptions formatOptions = null;
                                try
                                {
                                    formatOptions = unitManager.GetFormatOptions(parameter.Definition.UnitType);
                                }
                                catch
                                {
                                }

                                if (formatOptions != null)
                                {
                                    return MyUnit.RoundToMultiple(convertedValue, formatOptions.Accuracy);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                // Fractional values that were not snapped, and failures inside the inner block
                // after the first conversion, end here rounded to 2 decimals. A null or non-double
                // parameter gives 0.
                return Math.Round(convertedValue + 0.000000000000001, rounding);
            }
            catch (Exception)
            {

            }

            return 0.0;
        }

        /// <summary>
        /// Determines whether [is fractional] [the specified dut].
        /// </summary>
        /// <param name="dut">The dut.</param>
        /// <returns>
        ///   <c>true</c> if [is fractional] [the specified dut]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsFractional(DisplayUnitType dut) => dut == DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES
                                                                                || dut == DisplayUnitType.DUT_FRACTIONAL_INCHES
                                                                                || (int)dut == 161
                                                                                || (int)dut == 162;

        /// <summary>
        /// Rounds to multiple.
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="multiple">The multiple.</param>
        /// <returns></returns>
        public static double RoundToMultiple(double d, double multiple)
        {
            // Math.Round sends halves to the even step, so an exact midpoint may go down. 0.3125
            // with a multiple of 0.125 is 2.5 steps and returns 0.25. multiple must not be zero.
            return Math.Round(d / multiple) * multiple;
        }


        /// <summary>
        /// Converts to millimeters from API with rounding specified.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <param name="document">The document.</param>
        /// <param name="roundTo">The round to.</param>
        /// <returns>Converted value.</returns>
        public static double ConvertToMillimetersFromApiWithRoundingSpecified(double number, Document document, int roundTo)
        {
            try
            {
                var convertedValue = number;

                if (document != null)
                {
                    // The document is only tested for null. Conversion always goes to millimetres
                    // through the ratio table, and a null document leaves the API value
                    // unconverted.
                    convertedValue = MyUnit.CovertFromAPI(DisplayUnitType.DUT_MILLIMETERS, number);
                }

                // A zero roundTo snaps to a whole millimetre through RoundOff, so exact halves
                // round up. A negative or above-15 roundTo makes Math.Round throw, and the catch
                // returns the unconverted API value rounded to 2.
                if (roundTo == 0)
                {
                    return MyUnit.RoundOff(convertedValue, 1);
                }


                return Math.Round(convertedValue, roundTo);
            }
            catch (Exception)
            {

            }

            return Math.Round(number, 2);
        }


        /// <summary>
        /// Converts to decimal inches from API with rounding specified.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <param name="document">The document.</param>
        /// <param name="roundTo">The round to.</param>
        /// <returns></returns>
        public static double ConvertToDecimalInchesFromApiWithRoundingSpecified(double number, Document document, int roundTo)
        {
            try
            {
                var convertedValue = number;

                if (document != null)
                {
                    // Same rules as the millimetre version, in decimal inches: 1 internal unit
                    // gives 12.
                    convertedValue = MyUnit.CovertFromAPI(DisplayUnitType.DUT_DECIMAL_INCHES, number);
                }

                if (roundTo == 0)
                {
                    return MyUnit.RoundOff(convertedValue, 1);
                }

                return Math.Round(convertedValue, roundTo);
            }
            catch (Exception)
            {

            }

            return Math.Round(number, 2);
        }

        /// <summary>
        /// Converts to decimal degrees from API with rounding specified.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <param name="document">The document.</param>
        /// <param name="roundTo">The round to.</param>
        /// <returns></returns>
        public static double ConvertToDecimalDegreesFromApiWithRoundingSpecified(double number, Document document, int roundTo)
        {
            try
            {
                var convertedValue = number;

                if (document != null)
                {
                    // Same rules as the millimetre version, with radians turned into degrees: π/2
                    // gives 90 before rounding.
                    convertedValue = MyUnit.CovertFromAPI(DisplayUnitType.DUT_DECIMAL_DEGREES, number);
                }

                if (roundTo == 0)
                {
                    return MyUnit.RoundOff(convertedValue, 1);
                }

                return Math.Round(convertedValue, roundTo);
            }
            catch (Exception)
            {

            }

            return Math.Round(number, 2);
        }

        /// <summary>
        /// Converts to length from API to visible string value with length format
        /// </summary>
        /// <param name="value">Value in Revit API units</param>
        /// <param name="doc">Document where value is getting converted to visible string value</param>
        /// <param name="appendUnitSymbol">Should unit symbol be appended in the output string</param>
        /// <returns></returns>
        public static string ConvertLengthFromApiToVisibleStringValue(double value, Document doc, bool appendUnitSymbol = false, FormatOptions fo = null, double accuracy = -1.0)
        {
            // The length and angle variants default to no unit symbol, while the family-parameter,
            // mass and unit-type variants default to appending it.
            return ConvertFromApiToVisibleStringValue(value, doc, UnitType.UT_Length, appendUnitSymbol, fo, accuracy);
        }

        /// <summary>
        /// Converts to angle from API to visible string value with length format
        /// </summary>
        /// <param name="value">Value in Revit API units</param>
        /// <param name="doc">Document where value is getting converted to visible string value</param>
        /// <param name="appendUnitSymbol">Should unit symbol be appended in the output string</param>
        /// <returns></returns>
        public static string ConvertAngleFromApiToVisibleStringValue(double value, Document doc, bool appendUnitSymbol = false, FormatOptions fo = null, double accuracy = -1.0)
        {
            return ConvertFromApiToVisibleStringValue(value, doc, UnitType.UT_Angle, appendUnitSymbol, fo, accuracy);
        }

        public static string ConvertFromApiToVisibleStringValue(double value, Document doc, Parameter p)
        {
            // Passes null Units, so the document's units are used, and no unit symbol is appended.
            return ConvertFromApiToVisibleStringValue(value, doc, p.Definition.UnitType, null, false, null, -1.0);
        }

        public static string ConvertFromApiToVisibleStringValue(double value, Document doc, UnitType unitType)
        {
            return ConvertFromApiToVisibleStringValue(value, doc, unitType, null, false, null, -1.0);
        }

        /// <summary>
        /// Converts to area from API to visible string value with length format
        /// </summary>
        /// <param name="value">Value in Revit API units</param>
        /// <param name="doc">Document where value is getting converted to visible string value</param>
        /// <returns></returns>
        public static string ConvertAreaFromApiToVisibleStringValue(double value, Document doc)
        {
            return ConvertFromApiToVisibleStringValue(value, doc, UnitType.UT_Area);
        }

        /// <summary>
        /// Converts from API to visible string value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="doc">The doc.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="appendUnitSymbol">if set to <c>true</c> [append unit symbol].</param>
        /// <param name="fo">The fo.</param>
        /// <param name="accuracy">The accuracy.</param>
        /// <returns></returns>
        public static string ConvertFromApiToVisibleStringValue(double value, Document doc, FamilyParameter parameter, bool appendUnitSymbol = true, FormatOptions fo = null, double accuracy = -1.0)
        {
            return ConvertFromApiToVisibleStringValue(value, doc, parameter.Definition.UnitType, appendUnitSymbol, fo, accuracy);
        }

        /// <summary>
        /// Converts to Mass from API to visible string value with length format
        /// </summary>
        /// <param name="value">Value in Revit API units</param>
        /// <param name="doc">Document where value is getting converted to visible string value</param>
        /// <param name="appendUnitSymbol">Should unit symbol be appended in the output string</param>
        /// <param name="fo">The fo.</param>
        /// <param name="accuracy">The accuracy.</param>
        /// <returns></returns>
        public static string ConvertMassFromApiToVisibleStringValue(double value, Document doc, bool appendUnitSymbol = true, FormatOptions fo = null, double accuracy = -1.0)
        {
            return ConvertFromApiToVisibleStringValue(value, doc, UnitType.UT_Mass, appendUnitSymbol, fo, accuracy);
        }

        /// <summary>
        /// Converts from API to visible string value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="doc">The document.</param>
        /// <param name="unitType">Type of the unit.</param>
        /// <param name="appendUnitSymbol">if set to <c>true</c> [append unit symbol].</param>
        /// <param name="fo">The format options.</param>
        /// <param name="accuracy">The accuracy.</param>
        /// <returns></returns>
        public static string ConvertFromApiToVisibleStringValue(double value, Document doc, UnitType unitType, bool appendUnitSymbol = true, FormatOptions fo = null, double accuracy = -1.0)
        {
            return ConvertFromApiToVisibleStringValue(value, doc, unitType, doc.GetUnits(), appendUnitSymbol, fo, accuracy);
        }

        /// <summary>
        /// Converts the length from API to visible string value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="doc">The doc.</param>
        /// <param name="units">The units.</param>
        /// <param name="appendUnitSymbol">if set to <c>true</c> [append unit symbol].</param>
        /// <param name="fo">The fo.</param>
        /// <param name="accuracy">The accuracy.</param>
        /// <returns></returns>
        public static string ConvertLengthFromApiToVisibleStringValue(double value, Document doc, Units units, bool appendUnitSymbol, FormatOptions fo = null, double accuracy = -1.0)
        {
            return ConvertFromApiToVisibleStringValue(value, doc, UnitType.UT_Length, units, appendUnitSymbol, fo, accuracy);
        }

        /// <summary>
        /// Converts the pipe size from API to visible string value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="doc">The doc.</param>
        /// <param name="appendUnitSymbol">if set to <c>true</c> [append unit symbol].</param>
        /// <param name="fo">The fo.</param>
        /// <param name="accuracy">The accuracy.</param>
        /// <returns></returns>
        public static string ConvertPipeSizeFromApiToVisibleStringValue(double value, Document doc, bool appendUnitSymbol, FormatOptions fo = null, double accuracy = -1.0)
        {
            // Null units resolve to the document's units in the overload called here.
            return ConvertFromApiToVisibleStringValue(value, doc, UnitType.UT_PipeSize, null, appendUnitSymbol, fo, accuracy);
        }

        /// <summary>
        /// Converts from API to visible string value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="doc">The document.</param>
        /// <param name="unitType">Type of the unit.</param>
        /// <param name="units">The units.</param>
        /// <param name="appendUnitSymbol">if set to <c>true</c> [append unit symbol].</param>
        /// <param name="fo">The fo.</param>
        /// <param name="accuracy">The accuracy.</param>
        /// <returns>Converted</returns>
        public static string ConvertFromApiToVisibleStringValue(double value, Document doc, UnitType unitType, Units units, bool appendUnitSymbol, FormatOptions fo = null, double accuracy = -1.0)
        {
            try
            {
                var options = new FormatValueOptions()
                {
                    AppendUnitSymbol = appendUnitSymbol,
                };

                // Null units fall back to the document's units, so doc must then be non-null;
                // otherwise the catch returns the raw text.
                if (units == null)
                {
                    units = doc.GetUnits();
                }

                // -1.0 is the sentinel for keeping the format's own accuracy. Any other value
                // overrides Accuracy on fo, fetching the document's options for unitType first if
                // none were given.
                if (!accuracy.IsDoubleEqual(-1.0))
                {
                    if (fo == null)
                    {
                        fo = units.GetFormatOptions(unitType);
                    }
                    // This writes into the FormatOptions object itself, so an fo passed in by the
                    // caller keeps the new accuracy after the call.
                    fo.Accuracy = accuracy;
                }

                if (fo != null)
                {
                    options.SetFormatOptions(fo);
                }

                // The fifth argument is forEditing, as in the ref overload; here it is always
                // true.
                return UnitFormatUtils.Format(units, unitType, value, false, true, options);
            }
            catch (Exception)
            {
            }

            // The fallback text is the raw API value in the current culture with no unit symbol,
            // not the display value.
            return value.ToString();
        }

        /// <summary>
        ///  Convert api value to visible string value for a specific unit type
        /// </summary>
        /// <param name="value">Value in Revit API units</param>
        /// <param name="doc">Current document</param>
        /// <param name="unitType">Unit type of the value</param>
        /// <param name="converted">Was conversion successfull?</param>
        /// <param name="forEditing">Should it be formatted for editing or display?</param>
        /// <returns></returns>
        public static string ConvertFromApiToVisibleStringValue(double value, Document doc, UnitType unitType, ref bool converted, bool appendUnitSymbol = true, FormatOptions fo = null, bool forEditing = true)
        {
            // converted turns false only when formatting throws. Resetting it to true first means
            // an earlier failure does not carry over.
            converted = true;
            try
            {
                var options = new FormatValueOptions()
                {
                    AppendUnitSymbol = appendUnitSymbol,
                };

                try
                {
                    if (fo == null)
                    {
                        fo = doc.GetUnits().GetFormatOptions(unitType);
                    }

                    // Trailing zeros are always suppressed, and an fo passed in by the caller
                    // keeps this setting after the call. If the options cannot be read, formatting
                    // uses the units' own settings.
                    fo.SuppressTrailingZeros = true;
                }
                catch
                {

                }

                if (fo != null)
                {
                    options.SetFormatOptions(fo);
                }

                var convertedString = UnitFormatUtils.Format(doc.GetUnits(), unitType, value, false, forEditing, options);

                try
                {
                    if (!appendUnitSymbol)
                    {
                        // The symbol removed is the document's symbol for unitType, even when fo
                        // chose another. Every occurrence is removed and the rest is trimmed; on
                        // failure the formatted text is returned as is.
                        var symbol = LabelUtils.GetLabelFor(doc.GetUnits().GetFormatOptions(unitType).UnitSymbol);
                        var replaced = convertedString.Replace(symbol, "");
                        convertedString = replaced.Trim();
                    }
                } catch(Exception)
                {

                }

                return convertedString;
            }
            catch (Exception)
            {
                converted = false;
            }

            return value.ToString();
        }

        /// <summary>
        /// Whether the unit type is valid for a specified unit?
        /// </summary>
        /// <param name="ut">Unit Type</param>
        /// <returns></returns>
        public static bool IsValidUnitType(UnitType ut)
        {
            try
            {
                // UT_Number is always reported invalid, as is any unit type whose check throws.
                if (ut != UnitType.UT_Number) return UnitUtils.IsValidUnitType(ut);
            }
            catch
            {

            }

            return false;
        }

        /// <summary>
        /// Converts the value to API unit.
        /// If document's display unit is mm, mm value returned.
        /// If document's display unit is not mm then inch value is converted and returned
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="mm">The millimeters.</param>
        /// <param name="inch">The inches.</param>
        /// <returns>Value in api unit</returns>
        public static double DefaultLengthToApiByDocumentUnits(Document doc, double mm, double inch)
        {
            try
            {
                // Only a METRIC document uses the millimetre value; any other system takes the
                // inch value. 100 mm gives 0.328084 and 6 in gives 0.5, and a null document
                // returns 0.
                if (doc.DisplayUnitSystem == DisplayUnit.METRIC)
                {
                    return MillimetersToFeet(mm);
                }
                else
                {
                    return (inch / 12.0);
                }
            }
            catch
            {

            }

            return 0.0;
        }

        /// <summary>
        /// Floor if Revit display unit is Millimeters.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="val">The value.</param>
        /// <returns></returns>
        public static double FloorValueIfMillimeters(Document doc, double val)
        {
            // Floors only when length is displayed in exactly millimetres, so centimetres and
            // metres keep their fractions. Floor goes toward negative infinity, so -12.1 gives
            // -13.
            if (doc.GetUnits().GetFormatOptions(UnitType.UT_Length).DisplayUnits == DisplayUnitType.DUT_MILLIMETERS)
            {
                return Math.Floor(val);
            }

            return val;
        }

        /// <summary>
        /// Millimeters to API (feet)
        /// </summary>
        /// <param name="mm">Value in Millimeters</param>
        /// <returns></returns>
        public static double MillimetersToFeet(double mm)
        {
            // 304.8mm = 1foot
            return (mm / 304.8);
        }


        /// <summary>
        /// Covert the value from one to another DisplayUnitType. 
        /// No need to build UnitConverter
        /// </summary>
        /// <param name="value">Value to be converted</param>
        /// <param name="from">the actual displayunittype of the passed value</param>
        /// <param name="to">the needed displayunittype</param>
        /// <returns></returns>
        public static double CovertBetweenValues(double value, DisplayUnitType from, DisplayUnitType to)
        {
            // Goes through the internal value, so both units must measure the same quantity. 1 m
            // becomes 3.28084 internal units and then 1000 mm; 32 °F becomes 273.15 and then 0 °C.
            var normalized =CovertToAPI(value, from);
            return CovertFromAPI(to, normalized);

        }


        #region Helpers

        /// <summary>
        ///All conversions to and from imperial units are factored around the implicit imperial unit DisplayUnitType.DUT_DECIMAL_FEET. 
        ///In other words, conversions to and from imperial units are first converted to or from DisplayUnitType.DUT_DECIMAL_FEET.
        /// So op to them we will get from a specified unit to Feet.
        /// To get it to the common factor for imperial we multiplied the ratio is in feet.
        /// </summary>
        /// <param name="dut">DisplayUnitType.</param>
        /// <returns></returns>
        private static double ImperialDutRatio(DisplayUnitType dut)
        {
            // The ratio is the number of display units per one internal unit: CovertToAPI divides
            // by it and CovertFromAPI multiplies. Length is based on the foot (304.8 mm, 12 in),
            // and area and volume entries are its square and cube, e.g. 0.3048² = 0.09290304 m²
            // and 0.3048³ = 0.028316846592 m³. Temperature entries carry only the scale; the
            // offsets are applied by the callers.
            switch (dut)
            {
                case DisplayUnitType.DUT_ACRES:
                    return 0.0000229568411386593d;
                case DisplayUnitType.DUT_AMPERES:
                    return 1;
                case DisplayUnitType.DUT_ATMOSPHERES:
                    return 0.0000323793722675857d;
                case DisplayUnitType.DUT_BARS:
                    return 0.0000328083989501312d;
                case DisplayUnitType.DUT_BRITISH_THERMAL_UNITS:
                    return 0.0000880550918411529d;
                case DisplayUnitType.DUT_BRITISH_THERMAL_UNITS_PER_HOUR:
                    return 0.316998330628151d;
                case DisplayUnitType.DUT_BRITISH_THERMAL_UNITS_PER_SECOND:
                    return 0.0000880550918411529d;
                case DisplayUnitType.DUT_CALORIES:
                    return 0.0221895098882201d;
                case DisplayUnitType.DUT_CALORIES_PER_SECOND:
                    return 0.0221895098882201d;
                case DisplayUnitType.DUT_CANDELAS:
                    return 1;
                case DisplayUnitType.DUT_CANDELAS_PER_SQUARE_METER:
                    return 10.7639104167097d;
                case DisplayUnitType.DUT_CANDLEPOWER:
                    return 1;
                case DisplayUnitType.DUT_CELSIUS:
                    return 1;
                case DisplayUnitType.DUT_CENTIMETERS:
                    return 30.48d;
                case DisplayUnitType.DUT_CENTIMETERS_PER_MINUTE:
                    return 1828.8;
                case DisplayUnitType.DUT_CENTIPOISES:
                    return 3280.83989501312;
                case DisplayUnitType.DUT_CUBIC_CENTIMETERS:
                    return 28316.846592;
                case DisplayUnitType.DUT_CUBIC_FEET:
                    return 1;
                case DisplayUnitType.DUT_CUBIC_FEET_PER_KIP:
                    return 14593.9029372064;
                case DisplayUnitType.DUT_CUBIC_FEET_PER_MINUTE:
                    return 60;
                case DisplayUnitType.DUT_CUBIC_INCHES:
                    return 1728;
                case DisplayUnitType.DUT_CUBIC_METERS:
                    return 0.028316846592d;
                case DisplayUnitType.DUT_CUBIC_METERS_PER_HOUR:
                    return 101.9406477312;
                case DisplayUnitType.DUT_CUBIC_METERS_PER_KILONEWTON:
                    return 92.90304;
                case DisplayUnitType.DUT_CUBIC_METERS_PER_SECOND:
                    return 0.028316846592d;
                case DisplayUnitType.DUT_CUBIC_MILLIMETERS:
                    return 28316846.592;
                case DisplayUnitType.DUT_CUBIC_YARDS:
                    return 0.037037037037037;
                case DisplayUnitType.DUT_CYCLES_PER_SECOND:
                    return 1;
                case DisplayUnitType.DUT_DECANEWTONS:
                    return 0.03048;
                case DisplayUnitType.DUT_DECANEWTONS_PER_METER:
                    return 0.1;
                case DisplayUnitType.DUT_DECANEWTONS_PER_SQUARE_METER:
                    return 0.328083989501312;
                case DisplayUnitType.DUT_DECANEWTON_METERS:
                    return 0.009290304;
                case DisplayUnitType.DUT_DECANEWTON_METERS_PER_METER:
                    return 0.03048;
                case DisplayUnitType.DUT_DECIMAL_DEGREES:
                    // Angle entries convert from radians: 180 / π = 57.2957795130823 degrees per
                    // radian.
                    return 57.2957795130823;
                case DisplayUnitType.DUT_DECIMAL_FEET:
                    return 1;
                case DisplayUnitType.DUT_DECIMAL_INCHES:
                    return 12;
                case DisplayUnitType.DUT_DEGREES_AND_MINUTES:
                    return 57.2957795130823;
                case DisplayUnitType.DUT_FAHRENHEIT:
                    return 1.8;
                case DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES:
                    return 1;
                case DisplayUnitType.DUT_FEET_OF_WATER:
                    return 0.00109764531546318;
                case DisplayUnitType.DUT_FEET_OF_WATER_PER_100FT:
                    return 0.109761336731934;
                case DisplayUnitType.DUT_FEET_PER_KIP:
                    return 14593.9029372064;
                case DisplayUnitType.DUT_FEET_PER_MINUTE:
                    return 60;
                case DisplayUnitType.DUT_FEET_PER_SECOND:
                    return 1;
                case DisplayUnitType.DUT_FIXED:
                    return 1;
                case DisplayUnitType.DUT_FOOTCANDLES:
                    return 1.0000000387136;
                case DisplayUnitType.DUT_FOOTLAMBERTS:
                    return 3.1415927449471;
                case DisplayUnitType.DUT_FRACTIONAL_INCHES:
                    return 12;
                case DisplayUnitType.DUT_GALLONS_US:
                    return 7.48051905367236;
                case DisplayUnitType.DUT_GALLONS_US_PER_HOUR:
                    return 26929.8685932205;
                case DisplayUnitType.DUT_GALLONS_US_PER_MINUTE:
                    return 448.831143220342;
                case DisplayUnitType.DUT_GENERAL:
                    return 1;
                case DisplayUnitType.DUT_HECTARES:
                    return 0.000009290304d;
                case DisplayUnitType.DUT_HERTZ:
                    return 1;
                case DisplayUnitType.DUT_HORSEPOWER:
                    return 0.00012458502883053d;
                case DisplayUnitType.DUT_INCHES_OF_MERCURY:
                    return 0.000968831370233344d;
                case DisplayUnitType.DUT_INCHES_OF_WATER:
                    return 0.0131845358262865d;
                case DisplayUnitType.DUT_INCHES_OF_WATER_PER_100FT:
                    return 1.31845358262865d;
                case DisplayUnitType.DUT_INVERSE_DEGREES_CELSIUS:
                    return 1;
                case DisplayUnitType.DUT_INVERSE_DEGREES_FAHRENHEIT:
                    return 0.555555555555556d;
                case DisplayUnitType.DUT_INVERSE_KILONEWTONS:
                    return 3280.83989501312;
                case DisplayUnitType.DUT_INVERSE_KIPS:
                    return 14593.9029372064;
                case DisplayUnitType.DUT_JOULES:
                    return 0.09290304;
                case DisplayUnitType.DUT_KELVIN:
                    return 1;
                case DisplayUnitType.DUT_KILOAMPERES:
                    return 0.001;
                case DisplayUnitType.DUT_KILOCALORIES:
                    return 0.0000221895098882201d;
                case DisplayUnitType.DUT_KILOCALORIES_PER_SECOND:
                    return 0.0000221895098882201d;
                case DisplayUnitType.DUT_KILOGRAMS_FORCE:
                    return 0.0310810655372411d;
                case DisplayUnitType.DUT_KILOGRAMS_FORCE_PER_METER:
                    return 0.101971999794098d;
                case DisplayUnitType.DUT_KILOGRAMS_FORCE_PER_SQUARE_METER:
                    return 0.334553805098747d;
                case DisplayUnitType.DUT_KILOGRAMS_PER_CUBIC_METER:
                    return 35.3146667214886d;
                case DisplayUnitType.DUT_KILOGRAM_FORCE_METERS:
                    return 0.00947350877575109d;
                case DisplayUnitType.DUT_KILOGRAM_FORCE_METERS_PER_METER:
                    return 0.0310810655372411d;
                case DisplayUnitType.DUT_KILONEWTONS:
                    return 0.0003048;
                case DisplayUnitType.DUT_KILONEWTONS_PER_CUBIC_METER:
                    return 0.0107639104167097;
                case DisplayUnitType.DUT_KILONEWTONS_PER_METER:
                    return 0.001;
                case DisplayUnitType.DUT_KILONEWTONS_PER_SQUARE_METER:
                    return 0.00328083989501312;
                case DisplayUnitType.DUT_KILONEWTON_METERS:
                    return 0.00009290304;
                case DisplayUnitType.DUT_KILONEWTON_METERS_PER_DEGREE:
                    return 1.62146393311199E-06;
                case DisplayUnitType.DUT_KILONEWTON_METERS_PER_DEGREE_PER_METER:
                    return 5.31976356007872E-06;
                case DisplayUnitType.DUT_KILONEWTON_METERS_PER_METER:
                    return 0.0003048;
                case DisplayUnitType.DUT_KILOPASCALS:
                    return 0.00328083989501312;
                case DisplayUnitType.DUT_KILOVOLTS:
                    return 0.00009290304;
                case DisplayUnitType.DUT_KILOVOLT_AMPERES:
                    return 0.00009290304;
                case DisplayUnitType.DUT_KILOWATTS:
                    return 0.00009290304;
                case DisplayUnitType.DUT_KILOWATT_HOURS:
                    return 2.58064e-8;
                case DisplayUnitType.DUT_KIPS:
                    return 6.85217658567918E-05;
                case DisplayUnitType.DUT_KIPS_PER_CUBIC_FOOT:
                    return 6.85217658567918E-05;
                case DisplayUnitType.DUT_KIPS_PER_CUBIC_INCH:
                    return 3.96537996856434E-08;
                case DisplayUnitType.DUT_KIPS_PER_FOOT:
                    return 6.85217658567918E-05;
                case DisplayUnitType.DUT_KIPS_PER_INCH:
                    return 5.71014715473265E-06;
                case DisplayUnitType.DUT_KIPS_PER_SQUARE_FOOT:
                    return 6.85217658567918E-05;
                case DisplayUnitType.DUT_KIPS_PER_SQUARE_INCH:
                    return 4.75845596227721E-07;
                case DisplayUnitType.DUT_KIP_FEET:
                    return 6.85217658567918E-05;
                case DisplayUnitType.DUT_KIP_FEET_PER_DEGREE:
                    return 1.19593042348165E-06;
                case DisplayUnitType.DUT_KIP_FEET_PER_DEGREE_PER_FOOT:
                    return 1.19593042348165E-06;
                case DisplayUnitType.DUT_KIP_FEET_PER_FOOT:
                    return 6.85217658567918E-05;
                case DisplayUnitType.DUT_LITERS:
                    return 28.316846592;
                case DisplayUnitType.DUT_LITERS_PER_SECOND:
                    return 28.316846592;
                case DisplayUnitType.DUT_LUMENS:
                    return 1;
                case DisplayUnitType.DUT_LUX:
                    return 10.7639104167097;
                case DisplayUnitType.DUT_MEGANEWTONS:
                    return 3.048E-07;
                case DisplayUnitType.DUT_MEGANEWTONS_PER_METER:
                    return 1E-06;
                case DisplayUnitType.DUT_MEGANEWTONS_PER_SQUARE_METER:
                    return 3.28083989501312E-06;
                case DisplayUnitType.DUT_MEGANEWTON_METERS:
                    return 9.290304E-08;
                case DisplayUnitType.DUT_MEGANEWTON_METERS_PER_METER:
                    return 3.048E-07;
                case DisplayUnitType.DUT_MEGAPASCALS:
                    return 3.28083989501312E-06;
                case DisplayUnitType.DUT_METERS:
                    return 0.3048;
                case DisplayUnitType.DUT_METERS_CENTIMETERS:
                    return 0.3048;
                case DisplayUnitType.DUT_METERS_PER_KILONEWTON:
                    return 1000;
                case DisplayUnitType.DUT_METERS_PER_SECOND:
                    return 0.3048;
                case DisplayUnitType.DUT_MILLIAMPERES:
                    return 1000;
                case DisplayUnitType.DUT_MILLIMETERS:
                    return 304.8;
                case DisplayUnitType.DUT_MILLIMETERS_OF_MERCURY:
                    return 0.0246083170946002;
                case DisplayUnitType.DUT_MILLIVOLTS:
                    return 92.90304;
                case DisplayUnitType.DUT_NEWTONS:
                    return 0.3048;
                case DisplayUnitType.DUT_NEWTONS_PER_METER:
                    return 1;
                case DisplayUnitType.DUT_NEWTONS_PER_SQUARE_METER:
                    return 3.28083989501312;
                case DisplayUnitType.DUT_NEWTON_METERS:
                    return 0.09290304;
                case DisplayUnitType.DUT_NEWTON_METERS_PER_METER:
                    return 0.3048;
                case DisplayUnitType.DUT_PASCALS:
                    return 3.28083989501312;
                case DisplayUnitType.DUT_PASCALS_PER_METER:
                    return 10.7639104167097;
                case DisplayUnitType.DUT_PASCAL_SECONDS:
                    return 3.28083989501312;
                case DisplayUnitType.DUT_PERCENTAGE:
                    return 100;
                case DisplayUnitType.DUT_POUNDS_FORCE:
                    return 0.0685217658567918;
                case DisplayUnitType.DUT_POUNDS_FORCE_PER_CUBIC_FOOT:
                    return 0.0685217658567918;
                case DisplayUnitType.DUT_POUNDS_FORCE_PER_FOOT:
                    return 0.0685217658567918;
                case DisplayUnitType.DUT_POUNDS_FORCE_PER_SQUARE_FOOT:
                    return 0.0685217658567917;
                case DisplayUnitType.DUT_POUNDS_FORCE_PER_SQUARE_INCH:
                    return 0.000475845616460903;
                case DisplayUnitType.DUT_POUNDS_MASS_PER_CUBIC_FOOT:
                    return 2.20462262184878;
                case DisplayUnitType.DUT_POUNDS_MASS_PER_CUBIC_INCH:
                    return 0.00127582327653286;
                case DisplayUnitType.DUT_POUNDS_MASS_PER_FOOT_HOUR:
                    return 7936.64143865559;
                case DisplayUnitType.DUT_POUNDS_MASS_PER_FOOT_SECOND:
                    return 2.20462262184878;
                case DisplayUnitType.DUT_POUND_FORCE_FEET:
                    return 0.0685217658567918;
                case DisplayUnitType.DUT_POUND_FORCE_FEET_PER_FOOT:
                    return 0.0685217658567918;
                case DisplayUnitType.DUT_RANKINE:
                    return 1.8;
                case DisplayUnitType.DUT_SQUARE_CENTIMETERS:
                    return 929.0304;
                case DisplayUnitType.DUT_SQUARE_FEET:
                    return 1;
                case DisplayUnitType.DUT_SQUARE_FEET_PER_KIP:
                    return 14593.9029372064;
                case DisplayUnitType.DUT_SQUARE_INCHES:
                    return 144;
                case DisplayUnitType.DUT_SQUARE_METERS:
                    return 0.09290304;
                case DisplayUnitType.DUT_SQUARE_METERS_PER_KILONEWTON:
                    return 304.8;
                case DisplayUnitType.DUT_SQUARE_MILLIMETERS:
                    return 92903.04;
                case DisplayUnitType.DUT_THERMS:
                    return 8.80547457016663E-10;
                case DisplayUnitType.DUT_TONNES_FORCE:
                    return 3.10810655372411E-05;
                case DisplayUnitType.DUT_TONNES_FORCE_PER_METER:
                    return 0.000101971999794098;
                case DisplayUnitType.DUT_TONNES_FORCE_PER_SQUARE_METER:
                    return 0.000334553805098747;
                case DisplayUnitType.DUT_TONNE_FORCE_METERS:
                    return 9.47350877575109E-06;
                case DisplayUnitType.DUT_TONNE_FORCE_METERS_PER_METER:
                    return 3.10810655372411E-05;
                case DisplayUnitType.DUT_VOLTS:
                    return 0.09290304;
                case DisplayUnitType.DUT_VOLT_AMPERES:
                    return 0.09290304;
                case DisplayUnitType.DUT_WATTS:
                    return 0.09290304;
                case DisplayUnitType.DUT_WATTS_PER_SQUARE_FOOT:
                    return 0.09290304;
                case DisplayUnitType.DUT_WATTS_PER_SQUARE_METER:
                    return 1;
                case DisplayUnitType.DUT_LITERS_PER_SECOND_SQUARE_METER:
                    return 304.8;
                case DisplayUnitType.DUT_CUBIC_FEET_PER_MINUTE_SQUARE_FOOT:
                    return 59.9999999999886;
                default:
                    // Units not listed fall back to 1, so the ratio path passes their values
                    // through unchanged.
                    return 1;
            }
        }

        /// <summary>
        /// Gets the display unit rounding.
        /// </summary>
        /// <param name="ut">The unit type.</param>
        /// <param name="document">The document.</param>
        /// <returns>Rounding.</returns>
        public static int GetDisplayUnitRounding(UnitType ut, Document document)
        {
            // 2 is the result for UT_Undefined, for fractional units, for a null document and for
            // any failure while reading the options.
            var rounding = 2;
            try
            {
                if (ut != UnitType.UT_Undefined)
                {
                    var formatOptions = document.GetUnits()?.GetFormatOptions(ut);
                    // Fractional display units keep the default of 2 decimals. The two raw enum
                    // values compared here must stay in step with the same checks in IsFractional.
                    if (formatOptions != null && formatOptions.DisplayUnits != DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES && formatOptions.DisplayUnits != DisplayUnitType.DUT_FRACTIONAL_INCHES && (int)formatOptions.DisplayUnits != 161 && (int)formatOptions.DisplayUnits != 162)
                    {
                        // The accuracy is turned into text to count its decimals. ToString follows
                        // the current culture, hence the split on both '.' and ','.
                        var accuracyString = formatOptions.Accuracy.ToString();

                        var splitString = accuracyString.Split(new char[] { '.', ',' });

                        // Plain decimal text: the digits after the separator give the count, so
                        // 0.01 gives 2 and 0.5 gives 1.
                        if (splitString.Length == 2)
                        {
                            rounding = splitString[1].Length;
                        }
                        else if (splitString.Length == 1)
                        {
                            // No separator means either exponent form or a whole number. 0.00001
                            // prints as 1E-05 and gives 5 decimals, while an accuracy of 1 prints
                            // as 1 and gives 0.
                            var mantissaAndExponent = splitString[0].Split(new char[] { 'E', 'e' });

                            if (mantissaAndExponent.Length == 2)
                            {
                                try
                                {
                                    // A positive or unreadable exponent leaves the default of 2.
                                    if (int.TryParse(mantissaAndExponent[1], out int exponent) && exponent < 0)
                                    {
                                        rounding = exponent * -1;
                                    }
                                }
                                catch
                                {

                                }
                            }
                            else
                            {
                                rounding = 0;
                            }
                        }

                        // Math.Round accepts at most 15 decimals and throws beyond that. The count
                        // is capped here so that a very fine accuracy, such as one printed as
                        // 1E-20, cannot ask for 20.
                        if (rounding > 15)
                        {
                            rounding = 15;
                        }
                    }
                }
            }
            catch
            {
            }

            return rounding;
        }

        private static double RoundOff(double d, int untill)
        {
            // Rounds d to the nearest multiple of untill; every caller in this class passes 1, so
            // the result is a whole number. The 0.000001 nudge makes positive exact halves round
            // up rather than to even as Math.Round would, so 2.5 gives 3, not 2. The quotient goes
            // through an int cast, so d / untill must stay inside the int range, and untill must
            // not be zero.
            return Convert.ToDouble((int)Math.Round((d + .000001d) / untill) * untill);
        }

        private static int GetSignEditString(ref string val)
        {
            int sign = 1;
            // Only one leading minus is stripped. In this class it runs after
            // PrepareStringForConversion, which has already collapsed repeated dashes.
            if (val.StartsWith("-"))
            {
                sign = -1;
                val = val.Substring(1);
            }
            return sign;
        }

        private static string PrepareStringForConversion(string val)
        {
            // Normalises spacing so the patterns in CheckStringForFractions see one form. For
            // example, 2'  -  4 5 / 8 " becomes 2'-4 5/8". A single space between whole inches and
            // a fraction survives, because the patterns depend on it.
            val = val.Trim();
            while (val.Contains("  "))
            {
                val = val.Replace("  ", " ");
            }

            while (val.Contains("/ "))
            {
                val = val.Replace("/ ", "/");
            }

            while (val.Contains(" /"))
            {
                val = val.Replace(" /", "/");
            }

            // Repeated dashes collapse to one, so 2' -- 4" also ends up as 2'-4".
            while (val.Contains("--"))
            {
                val = val.Replace("--", "-");
            }

            while (val.Contains(" -"))
            {
                val = val.Replace(" -", "-");
            }

            while (val.Contains("- "))
            {
                val = val.Replace("- ", "-");
            }

            while (val.Contains("\" "))
            {
                val = val.Replace("\" ", "\"");
            }

            while (val.Contains(" \""))
            {
                val = val.Replace(" \"", "\"");
            }

            return val;
        }


        /// <summary>
        /// Checks the string for fractions or not.
        /// </summary>
        /// <param name="exp">The exp.</param>
        /// <returns></returns>
        public static bool CheckStringForFractions(string exp)
        {
            try
            {
                // A null string throws inside, and the method returns false.
                exp = PrepareStringForConversion(exp);
                // The sign is discarded, so negative input is accepted in the same shapes as
                // positive input.
                GetSignEditString(ref exp);
                var valid = false;
                //2'-4 5/8"
                if (!valid)
                {
                    // Feet only, e.g. 2'. The digits are optional, so a lone ' also matches, and
                    // only whole numbers pass, so 2.5' does not.
                    System.Text.RegularExpressions.Regex testExp = new System.Text.RegularExpressions.Regex(@"(?:^(?:\d+)*(?:\'))$");
                    valid = testExp.IsMatch(exp);
                }

                if (!valid)
                {
                    // Inches only, e.g. 4".
                    System.Text.RegularExpressions.Regex testExp = new System.Text.RegularExpressions.Regex(@"(?:^(?:\d+)*(?:\x22))$");
                    valid = testExp.IsMatch(exp);
                }

                if (!valid)
                {
                    // An inch fraction only, e.g. 5/8".
                    System.Text.RegularExpressions.Regex testExp = new System.Text.RegularExpressions.Regex(@"(?:(?:(?:^\d+)+(\/))+(?:(?:\d+)*(?:\x22))$)");
                    valid = testExp.IsMatch(exp);
                }

                if (!valid)
                {
                    // Feet and whole inches, e.g. 2'-4".
                    System.Text.RegularExpressions.Regex testExp = new System.Text.RegularExpressions.Regex(@"(?:(?:^\d+)+(\')+(\-)+(?:\d+)*(?:\x22)$)");
                    valid = testExp.IsMatch(exp);
                }

                if (!valid)
                {
                    // Feet and fractional inches, e.g. 2'-5/8".
                    System.Text.RegularExpressions.Regex testExp = new System.Text.RegularExpressions.Regex(@"(?:(?:^\d+)+(\')+(\-)+(?:(?:\d+)+(\/)+(?:\d+))*(?:\x22)$)");
                    valid = testExp.IsMatch(exp);
                }

                if (!valid)
                {
                    // Feet, whole inches, a space, then digits and the inch mark, e.g. 2'-4 5".
                    System.Text.RegularExpressions.Regex testExp = new System.Text.RegularExpressions.Regex(@"(?:(?:^\d+)+(\')+(\-)+(?:\d+)+(\s))+(?:(?:\d+)*(?:\x22)$)");
                    valid = testExp.IsMatch(exp);
                }

                if (!valid)
                {
                    // Feet, then whole inches and a fraction separated by the single space that
                    // PrepareStringForConversion keeps.
                    System.Text.RegularExpressions.Regex testExp = new System.Text.RegularExpressions.Regex(@"(?:(?:^\d+)+(\')+(\-)+(?:\d+)+(\s))+(?:(?:\d+)+(\/)+(?:\d+)*(?:\x22)$)");
                    valid = testExp.IsMatch(exp);
                }

                if (!valid)
                {
                    // Whole and fractional inches without feet, e.g. 4 5/8".
                    System.Text.RegularExpressions.Regex testExp = new System.Text.RegularExpressions.Regex(@"(?:(?:^\d+)+(\s))+(?:(?:\d+)+(\/)+(?:\d+)*(?:\x22)$)");
                    valid = testExp.IsMatch(exp);
                }

                if (!valid)
                {
                    // Two digit groups split by a space before the inch mark, e.g. 4 5".
                    System.Text.RegularExpressions.Regex testExp = new System.Text.RegularExpressions.Regex(@"(?:(?:^\d+)+(\s))+(?:(?:\d+)*(?:\x22)$)");
                    valid = testExp.IsMatch(exp);
                }

                // True for any of the shapes above, whether or not it holds a fraction.
                return valid;
            }
            catch
            {
                return false;
            }
        }

        public static double DegreesToRadians(double degrees)
        {
            // 180 degrees gives π.
            return degrees / 180 * Math.PI;
        }

        public static double RadiansToDegrees(double radians)
        {
            return radians * 180 / Math.PI;
        }

        public static DisplayUnitType GetDisplayUnitType(Document doc, UnitType ut)
        {
            try
            {
                return doc.GetUnits().GetFormatOptions(ut).DisplayUnits;
            }
            catch
            { }

            // Falls back to decimal feet when the document or unit type cannot be read.
            return DisplayUnitType.DUT_DECIMAL_FEET;
        }

        public static string GetLenghtUnitsSymbol(DisplayUnitType dut)
        {
            try
            {
                // Only millimetres, metres and centimetres get a symbol: the first valid one that
                // is not UST_NONE. All other units, and failures, return an empty string.
                if(dut == DisplayUnitType.DUT_MILLIMETERS ||dut == DisplayUnitType.DUT_METERS|| dut == DisplayUnitType.DUT_CENTIMETERS)
                {
                    var symbols = FormatOptions.GetValidUnitSymbols(dut);
                    foreach(var symbol in symbols)
                    {
                        if(symbol != UnitSymbolType.UST_NONE)
                        {
                            return LabelUtils.GetLabelFor(symbol);
                        }
                    }
                    
                }
            } catch (Exception)
            {

            }

            return "";
        }


        /// <summary>
        /// Gets the length display unit type millimeters version.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <returns></returns>
        public static DisplayUnitType GetLengthDisplayUnitTypeMillimetersOrDecmalInches(Document doc)
        {
            try
            {
                // Only an IMPERIAL document gets decimal inches. Any other system, or a failure
                // such as a null document, gets millimetres.
                if (doc.DisplayUnitSystem == DisplayUnit.IMPERIAL)
                {
                    return DisplayUnitType.DUT_DECIMAL_INCHES;
                }
            }
            catch
            {
            }

            return DisplayUnitType.DUT_MILLIMETERS;
        }
        #endregion
    }
}
