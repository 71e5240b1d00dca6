/*
 * Extension methods that turn values from Revit's internal API units into display units, all by
 * handing off to MyUnit.CovertFromAPI. The document-based methods take the display unit from the
 * document's FormatOptions for one UnitType, so the result follows the project's unit settings.
 * The Parameter_Dut_To_* methods first turn a value in the parameter's display unit into internal
 * units with Parameter_DUT_ToApi from UnitsToApiConversionExtensionMethods, then into a fixed
 * unit. The *_To_Parameter_Dut methods go the other way, through To_Parameter_Dut. The remaining
 * methods convert to one fixed DisplayUnitType and don't catch exceptions.
 */
using System;
using Autodesk.Revit.DB;
using DrataRo.Revit.Toolkit.UnitUtilities;
using HelperUtils=DrataRo.Revit.UnitUtilities.HelperUtilities;

namespace DrataRo.Revit.UnitUtilities
{
    public static class UnitsFromApiConversionExtensionMethods
    {

        //Document Extensions Length
        public static double Document_Length_DUT_FromApi(this double val, Document doc, int roundTo = -1)
        {
            // The target unit is read from the document each call, so the same val gives different
            // results in documents whose length units differ.
            double retVal = MyUnit.CovertFromAPI(
                    doc.GetUnits()
                       .GetFormatOptions(UnitType.UT_Length)
                       .DisplayUnits, val);

            // -1 is the "no rounding" sentinel; any other value goes to Math.Round as a digit
            // count, for example 2 turns 3.14159 into 3.14, and counts outside 0 to 15 make
            // Math.Round throw.
            if (roundTo != -1)
            {
                retVal = Math.Round(retVal, roundTo);
            }
            return retVal;
        }
        //Document Extensions Length
        public static double Document_Length_DUT_FromApiWithRounding(this double val, Document doc)
        {
            // The rounding rule lives in MyUnit.ConvertFromApiWithRounding, which gets the length
            // unit type and the document rather than a digit count.
            return MyUnit.ConvertFromApiWithRounding(val, UnitType.UT_Length, doc);
        }
        //Document Extensions Area
        public static double Document_Area_DUT_FromApi(this double val, Document doc, int roundTo = -1)
        {
            // Same steps as the length version, but the area format options supply the unit, and
            // the -1 sentinel again means no rounding.
            double retval = MyUnit.CovertFromAPI(
                doc.GetUnits()
                  .GetFormatOptions(UnitType.UT_Area)
                  .DisplayUnits, val);

            if (roundTo != -1)
            {
                retval = Math.Round(retval, roundTo);
            }

            return retval;
        }
        //Document Extensions Volume
        public static double Document_Volume_DUT_FromApi(this double val, Document doc)
        {
            // Uses the volume format options and has no rounding option.
            return MyUnit.CovertFromAPI(
                doc.GetUnits()
                   .GetFormatOptions(UnitType.UT_Volume)
                   .DisplayUnits, val);
        }

       
        //Document Extensions Pressure
        public static double Document_Pressure_DUT_FromApi(this double val, Document doc)
        {
            // The unit comes from the piping pressure format options, so a pressure in another
            // discipline's units will not match this conversion.
            return MyUnit.CovertFromAPI(
                doc.GetUnits()
                   .GetFormatOptions(UnitType.UT_Piping_Pressure)
                   .DisplayUnits, val);

        }
        //Document Extensions Airflow
        public static double Document_UT_HVAC_Airflow_FromApi(this double val, Document doc)
        {
            // Reads the HVAC airflow format options; the inverse is
            // Document_UT_HVAC_Airflow_DUT_ToApi.
            return MyUnit.CovertFromAPI(
                doc.GetUnits()
                   .GetFormatOptions(UnitType.UT_HVAC_Airflow)
                   .DisplayUnits, val);
        }
        //Parameter from DUT
        public static double Parameter_Dut_To_DUT_WATTS(this double val, Parameter p)
        {
            try
            {
                // val must be in p's display unit; it goes to internal units and then to watts,
                // and any exception, such as a null parameter, gives 0, which can't be told apart
                // from a real zero.
                double api = val.Parameter_DUT_ToApi(p);
                return MyUnit.CovertFromAPI(DisplayUnitType.DUT_WATTS, api);
            }
            catch { }; return 0;
        }
        //Parameter from DUT
        public static double Parameter_Dut_To_DUT_LITERS_PER_SECOND(this double val, Parameter p)
        {
            try
            {
                // Same two-step path as the watts version, ending in litres per second; any
                // exception gives 0.
                double api = val.Parameter_DUT_ToApi(p);
                return MyUnit.CovertFromAPI(DisplayUnitType.DUT_LITERS_PER_SECOND, api);
            }
            catch { }; return 0;
        }
        //Parameter from DUT
        public static double Parameter_Dut_To_DUT_MILLIMETERS(this double val, Parameter p)
        {
            try
            {
                // Same two-step path, ending in millimetres; any exception gives 0.
                double api = val.Parameter_DUT_ToApi(p);
                return MyUnit.CovertFromAPI(DisplayUnitType.DUT_MILLIMETERS, api);
            }
            catch { }; return 0;
        }
        //Parameter from DUT_PASCALS
        public static double DUT_PASCALS_To_Parameter_Dut(this double val, Parameter p)
        {
            // The value in pascals goes to internal units and then to the parameter's display
            // unit. Any exception gives 0.
            try
            {
                double api = val.DUT_PASCALS_ToApi();
                return api.To_Parameter_Dut(p);
            }
            catch { }; return 0;
        }
        //Parameter from DUT_LITERS_PER_SECOND
        public static double DUT_LITERS_PER_SECOND_To_Parameter_Dut(this double val, Parameter p)
        {
            try
            {
                // Same path as the pascals version, starting from litres per second; any exception
                // gives 0.
                double api = val.DUT_LITERS_PER_SECOND_ToApi();
                return api.To_Parameter_Dut(p);
            }
            catch { }; return 0;
        }
        //Convert api value to display unit value of a revit parameter
        public static double To_Parameter_Dut(this double api, Parameter p)
        {
            // Shared last step of the *_To_Parameter_Dut methods; it has no try block of its own,
            // so a null parameter throws here unless a caller catches it.
            return MyUnit.CovertFromAPI(p.DisplayUnitType, api);

        }

        /// <summary>
        /// The methods from here on convert to one fixed unit, with no document, no rounding and no
        /// exception handling.
        /// </summary>
        public static double DUT_CUBIC_METERS_FromApi(this double val)
        {
            return MyUnit.CovertFromAPI(DisplayUnitType.DUT_CUBIC_METERS, val);
        }
        public static double DUT_CELSIUS_FromApi(this double val)
        {
            return MyUnit.CovertFromAPI(DisplayUnitType.DUT_CELSIUS, val);
        }

        public static double DUT_LITERS_PER_SECOND_FromApi(this double val)
        {
            return MyUnit.CovertFromAPI(DisplayUnitType.DUT_LITERS_PER_SECOND, val);
        }

        public static double DUT_WATTS_FromApi(this double val)
        {
            return MyUnit.CovertFromAPI(DisplayUnitType.DUT_WATTS, val);
        }
        public static double DUT_SQUARE_METERS_FromApi(this double val)
        {
            return MyUnit.CovertFromAPI(DisplayUnitType.DUT_SQUARE_METERS, val);
        }
        public static double DUT_KILOWATT_HOURS_FromApi(this double val)
        {
            return MyUnit.CovertFromAPI(DisplayUnitType.DUT_KILOWATT_HOURS, val);
        }
        /// <summary>
        /// The result is a plain double in the degrees-and-minutes display unit, not formatted
        /// text.
        /// </summary>
        public static double DUT_DEGREES_AND_MINUTES_FromApi(this double val)
        {
            return MyUnit.CovertFromAPI(DisplayUnitType.DUT_DEGREES_AND_MINUTES, val);
        }
        public static double DUT_WATTS_PER_SQUARE_METER_FromApi(this double val)
        {
            return MyUnit.CovertFromAPI(DisplayUnitType.DUT_WATTS_PER_SQUARE_METER, val);
        }
        public static double DUT_PASCALS_FromApi(this double val)
        {
            return MyUnit.CovertFromAPI(DisplayUnitType.DUT_PASCALS, val);
        }
        public static double DUT_MILLIMETERS_FromApi(this double val)
        {
            return MyUnit.CovertFromAPI(DisplayUnitType.DUT_MILLIMETERS, val);
        }
        public static double DUT_DECIMAL_INCHES_FromApi(this double val)
        {
            return MyUnit.CovertFromAPI(DisplayUnitType.DUT_DECIMAL_INCHES, val);
        }
        public static double DUT_KILOGRAMS_MASS_FromApi(this double val)
        {
            return MyUnit.CovertFromAPI(DisplayUnitType.DUT_KILOGRAMS_MASS, val);
        }
        public static double DUT_METERS_FromApi(this double val)
        {
            return MyUnit.CovertFromAPI(DisplayUnitType.DUT_METERS, val);
        }
        public static double DUT_KILOGRAMS_PER_CUBIC_METER_FromApi(this double val)
        {
            return MyUnit.CovertFromAPI(DisplayUnitType.DUT_KILOGRAMS_PER_CUBIC_METER, val);
        }
        public static double DUT_KILONEWTONS_PER_CUBIC_METER_FromApi(this double val)
        {
            return MyUnit.CovertFromAPI(DisplayUnitType.DUT_KILONEWTONS_PER_CUBIC_METER, val);
        }
        public static double DUT_CUBIC_METERS_PER_HOUR_FromApi(this double val)
        {
            return MyUnit.CovertFromAPI(DisplayUnitType.DUT_CUBIC_METERS_PER_HOUR, val);
        }

        /// <summary>
        /// The inverse direction has no fixed-unit method for this unit, nor for metres per second,
        /// cubic metres, cubic metres per hour or kilonewtons per cubic metre.
        /// </summary>
        public static double DUT_LITERS_PER_SECOND_SQUARE_METER_FromApi(this double val)
        {
            return MyUnit.CovertFromAPI(DisplayUnitType.DUT_LITERS_PER_SECOND_SQUARE_METER, val);
        }
        public static double DUT_METERS_PER_SECOND_FromApi(this double val)
        {
            return MyUnit.CovertFromAPI(DisplayUnitType.DUT_METERS_PER_SECOND, val);
        }
    }
}
