/*
 * Extension methods that turn display-unit values into Revit's internal API units, the inverse of
 * UnitsFromApiConversionExtensionMethods, all by calling MyUnit.CovertToAPI. The unit comes from a
 * parameter's display unit, a FormatOptions object, the document's format options for one
 * UnitType, or a fixed DisplayUnitType. None of these methods catch exceptions, so a null
 * parameter, document or format options goes on to the caller.
 */
using Autodesk.Revit.DB;
using DrataRo.Revit.Toolkit.UnitUtilities;
using HelperUtils = DrataRo.Revit.UnitUtilities.HelperUtilities;

namespace DrataRo.Revit.UnitUtilities
{
    public static class UnitsToApiConversionExtensionMethods
    {
        // Extensions from Parameter and Format Options
        public static double Parameter_DUT_ToApi(this double val, Parameter p)
        {
            // The value is taken to be in p's current display unit; the Parameter_Dut_To_* methods
            // in the other class call this as their first step and catch its exceptions.
            return MyUnit.CovertToAPI(val, p.DisplayUnitType);
        }
        public static double Parameter_DUT_ToApi(this double val, FormatOptions fo)
        {
            // This overload lets a caller pass format options it already has, for example from
            // doc.GetUnits().GetFormatOptions, without needing a Parameter.
            return MyUnit.CovertToAPI(val,fo.DisplayUnits);
        }

        // Document extensions
            
        public static double Document_Length_DUT_ToApi(this double val, Document doc)
        {
            // val must be in the document's current length display unit; the result changes if the
            // project units change.
            return MyUnit.CovertToAPI(val, 
                doc.GetUnits()
                    .GetFormatOptions(UnitType.UT_Length)
                    .DisplayUnits);
        }
        public static double Document_Angle_DUT_ToApi(this double val, Document doc)
        {
            // Reads the angle format options; the other class has no document-based angle method
            // to go back.
            return MyUnit.CovertToAPI(val,
                doc.GetUnits()
                    .GetFormatOptions(UnitType.UT_Angle)
                    .DisplayUnits);
        }
        public static double Document_HVAC_Velocity_DUT_ToApi(this double val, Document doc)
        {

            // HVAC velocity has a document-based method only in this direction.
            return MyUnit.CovertToAPI(val,
                doc.GetUnits()
                    .GetFormatOptions(UnitType.UT_HVAC_Velocity)
                    .DisplayUnits);
        }
        public static double Document_UT_HVAC_Airflow_DUT_ToApi(this double val, Document doc)
        {

            // Inverse of Document_UT_HVAC_Airflow_FromApi; both read the same HVAC airflow format
            // options.
            return MyUnit.CovertToAPI(val,
                doc.GetUnits()
                    .GetFormatOptions(UnitType.UT_HVAC_Airflow)
                    .DisplayUnits);
        }
        public static double Document_Area_DUT_ToApi(this double val, Document doc)
        {
            // Unlike Document_Area_DUT_FromApi, this offers no rounding.
            return MyUnit.CovertToAPI(val,
                doc.GetUnits()
                    .GetFormatOptions(UnitType.UT_Area)
                    .DisplayUnits);
        }

        // UNITS

        

        public static double DUT_CELSIUS_ToApi(this double val)
        {
            // Fixed-unit methods start here; this class has thirteen of them, fewer than the
            // reverse class, so some units can be read from the API but not written back with
            // these helpers.
            return MyUnit.CovertToAPI(val, DisplayUnitType.DUT_CELSIUS);
        }
        public static double DUT_LITERS_PER_SECOND_ToApi(this double val)
        {
            // DUT_LITERS_PER_SECOND_To_Parameter_Dut calls this before converting to the
            // parameter's unit.
            return MyUnit.CovertToAPI(val, DisplayUnitType.DUT_LITERS_PER_SECOND);
        }
        public static double DUT_WATTS_ToApi(this double val)
        {
            return MyUnit.CovertToAPI(val, DisplayUnitType.DUT_WATTS);
        }
        public static double DUT_SQUARE_METERS_ToApi(this double val)
        {
            return MyUnit.CovertToAPI(val, DisplayUnitType.DUT_SQUARE_METERS);
        }
        public static double DUT_KILOWATT_HOURS_ToApi(this double val)
        {
            return MyUnit.CovertToAPI(val, DisplayUnitType.DUT_KILOWATT_HOURS);
        }
        public static double DUT_DEGREES_AND_MINUTES_ToApi(this double val)
        {
            return MyUnit.CovertToAPI(val, DisplayUnitType.DUT_DEGREES_AND_MINUTES);
        }
        public static double DUT_WATTS_PER_SQUARE_METER_ToApi(this double val)
        {
            return MyUnit.CovertToAPI(val, DisplayUnitType.DUT_WATTS_PER_SQUARE_METER);
        }
        public static double DUT_PASCALS_ToApi(this double val)
        {
            // DUT_PASCALS_To_Parameter_Dut calls this as its first step.
            return MyUnit.CovertToAPI(val, DisplayUnitType.DUT_PASCALS);
        }
        public static double DUT_MILLIMETERS_ToApi(this double val)
        {
            return MyUnit.CovertToAPI(val, DisplayUnitType.DUT_MILLIMETERS);
        }
        public static double DUT_DECIMAL_INCHES_ToApi(this double val)
        {
            return MyUnit.CovertToAPI(val, DisplayUnitType.DUT_DECIMAL_INCHES);
        }
        public static double DUT_KILOGRAMS_MASS_ToApi(this double val)
        {
            return MyUnit.CovertToAPI(val, DisplayUnitType.DUT_KILOGRAMS_MASS);
        }
        public static double DUT_METERS_ToApi(this double val)
        {
            return MyUnit.CovertToAPI(val, DisplayUnitType.DUT_METERS);
        }
        public static double DUT_KILOGRAMS_PER_CUBIC_METER_ToApi(this double val)
        {
            // Last fixed-unit method; there is no kilonewtons-per-cubic-metre counterpart in this
            // direction.
            return MyUnit.CovertToAPI(val, DisplayUnitType.DUT_KILOGRAMS_PER_CUBIC_METER);
        }

    }
}
