/*
 * Unit-conversion tests that check the display-unit tables against the document and parameter
 * converters, and text round trips. Small helpers build documents with metric defaults or imperial
 * units, then set one unit's display unit and accuracy before a parameter is created in them. Most
 * assertions pair a known input with its worked result, so a change to a ratio, rounding rule or
 * format string shows up as a number mismatch.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using DrataRo.Revit.UnitUtilities;
using DrataRo.Revit.UnitUtilities.HelperUtilities;
using Xunit;

namespace DrataRo.Tests
{
    public class UnitUtilitiesTests
    {
        /// <summary>
        /// A fresh document is used as metric: later assertions expect millimetres for length and
        /// square metres for area from it.
        /// </summary>
        private static Document Metric() => new Document();

        private static Document Imperial()
        {
            var doc = new Document();
            doc.SetUnits(new Units(UnitSystem.Imperial));
            return doc;
        }

        private static Document WithUnit(Document doc, UnitType ut, DisplayUnitType dut, double accuracy)
        {
            var units = doc.GetUnits();
            units.SetFormatOptions(ut, new FormatOptions(dut, accuracy));
            doc.SetUnits(units);
            return doc;
        }

        /// <summary>
        /// Builds a number parameter of the given unit type on a family in that document, so the
        /// converters read the document's units through it.
        /// </summary>
        private static Parameter Param(Document doc, UnitType ut, double value)
        {
            var p = new Parameter(new Family(doc, "F", null), new Definition { Name = "P", ParameterType = ParameterType.Number, UnitType = ut }, StorageType.Double);
            p.Set(value);
            return p;
        }

        [Fact]
        public void UnitPickers_ListLabelsInOrder_AndLengthSymbolsOnlyForMetric()
        {
            // Index 0 and 1 fix the order of the length picker; the symbol checks show millimetres
            // get "mm" while decimal feet get an empty symbol.
            var lengths = MyUnit.GetLengthUnitTypes();
            Assert.Equal(("Decimal feet", DisplayUnitType.DUT_DECIMAL_FEET), lengths[0]);
            Assert.Equal("Feet and fractional inches", lengths[1].Item1);
            Assert.Equal("Square meters", MyUnit.GetLabelForArea(Metric()));
            Assert.Equal("General", MyUnit.GetLabelForParameterUnitsAndGeneralAsDefault(null));
            Assert.Equal("Millimeters", MyUnit.GetLabelForParameterUnits(Param(Metric(), UnitType.UT_Length, 1)));
            Assert.Equal("mm", MyUnit.GetLenghtUnitsSymbol(DisplayUnitType.DUT_MILLIMETERS));
            Assert.Equal("", MyUnit.GetLenghtUnitsSymbol(DisplayUnitType.DUT_DECIMAL_FEET));
        }

        [Fact]
        public void RatioTable_ConvertsBothWays_WithTemperatureOffsetsAndSlope()
        {
            // 609.6 mm / 304.8 = 2 ft; 32 °F is 0 °C; a 45° slope is a rise of 1 per 1 run.
            Assert.Equal(2, MyUnit.CovertToAPI(609.6, DisplayUnitType.DUT_MILLIMETERS), 9);
            Assert.Equal(0, MyUnit.CovertBetweenValues(32, DisplayUnitType.DUT_FAHRENHEIT, DisplayUnitType.DUT_CELSIUS), 9);
            Assert.Equal(1, MyUnit.CovertToAPI(45, DisplayUnitType.DUT_SLOPE_DEGREES), 9);
            Assert.Equal(45, MyUnit.CovertFromAPI(DisplayUnitType.DUT_SLOPE_DEGREES, 1), 9);
            // Celsius is stored in kelvin, so 20 + 273.15 = 293.15 and back.
            Assert.Equal(293.15, 20.0.DUT_CELSIUS_ToApi(), 9);
            Assert.Equal(20, 293.15.DUT_CELSIUS_FromApi(), 9);
            Assert.Equal(304.8, 1.0.Document_Length_DUT_FromApi(Metric()), 9);
            // With length shown in decimal inches, 6 in becomes 0.5 ft.
            Assert.Equal(0.5, 6.0.Document_Length_DUT_ToApi(WithUnit(Metric(), UnitType.UT_Length, DisplayUnitType.DUT_DECIMAL_INCHES, 0.01)), 9);
            // 10.7639104167097 ft² is 1 m², at 2 decimals.
            Assert.Equal(1, MyUnit.CovertFromAPI(Metric(), UnitType.UT_Area, 10.7639104167097, 2), 9);
        }

        [Fact]
        public void RevitConverter_UsesParameterFamilyParameterAndDocumentUnits()
        {
            Assert.Equal(1000 / 304.8, MyUnit.ConvertToInternalUnitsParameter(1000, Param(Metric(), UnitType.UT_Length, 0)), 9);
            var fp = new FamilyParameter(Imperial(), new Definition { ParameterType = ParameterType.Length, UnitType = UnitType.UT_Length });
            Assert.Equal(2, MyUnit.ConvertToInternalUnitsParameter(2, fp), 9);
            Assert.Equal(1, MyUnit.ConvertFromInternalUnitsLength(1, Imperial()), 9);
            // 1 ft² = 0.09290304 m², checked to 12 digits.
            Assert.Equal(0.09290304, MyUnit.ConvertFromInternalUnitsArea(1, Metric()), 12);
            // 1 kN = 1000 N and 1 m = 1 / 0.3048 ft, giving 1000 / 0.3048 = 1 / 0.0003048.
            Assert.Equal(1 / 0.0003048, MyUnit.ConvertToInternalUnitsKilonewtons(1), 9);
        }

        [Fact]
        public void Rounding_FollowsDocumentAccuracy_AndKeepsTwoDecimalsForFractionalFormats()
        {
            // 304.8 mm rounds to 305 at metric length accuracy; 0.0929 m² rounds to 0.09.
            Assert.Equal(305, MyUnit.ConvertFromApiWithRounding(1.0, UnitType.UT_Length, Metric()));
            Assert.Equal(0.09, MyUnit.ConvertFromApiWithRounding(1.0, UnitType.UT_Area, Metric()));
            // Imperial feet-and-inches length reports 2 decimals; a 0.001 m accuracy reports 3.
            Assert.Equal(2, MyUnit.GetDisplayUnitRounding(UnitType.UT_Length, Imperial()));
            Assert.Equal(3, MyUnit.GetDisplayUnitRounding(UnitType.UT_Length, WithUnit(Metric(), UnitType.UT_Length, DisplayUnitType.DUT_METERS, 0.001)));
            Assert.True(MyUnit.IsFractional(DisplayUnitType.DUT_RISE_OVER_INCHES) && MyUnit.IsFractional(DisplayUnitType.DUT_RISE_OVER_FOOT));
            // 1.0001 ft in an imperial document rounds back to 1.0.
            Assert.Equal(1.0, MyUnit.CovertFromApiWithRounding(Param(Imperial(), UnitType.UT_Length, 1.0001), true), 9);
            Assert.Equal(12.5, MyUnit.ConvertToMillimetersFromApiWithRounding(12.46 / 304.8, Metric(), true, false));
            Assert.Equal(304.8, MyUnit.ConvertToMillimetersFromApiWithRounding(1.0, WithUnit(Metric(), UnitType.UT_Length, DisplayUnitType.DUT_METERS, 0.001)));
            // With no document the millimetre value is kept to two decimals: 3.14159 gives 3.14.
            Assert.Equal(3.14, MyUnit.ConvertFromApiWithRounding(3.14159, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, null));
        }

        [Fact]
        public void VisibleText_FormatsAsTheDocumentShows_AndParsesBack()
        {
            // 5 ft plus 3.5 in, stored as feet.
            double api = 5 + 3.5 / 12;
            Assert.Equal("5' - 3 1/2\"", MyUnit.ConvertLengthFromApiToVisibleStringValue(api, Imperial()));
            // 5.291667 ft × 304.8 = 1612.9 mm, shown as "1613 mm".
            Assert.Equal("1613 mm", MyUnit.ConvertLengthFromApiToVisibleStringValue(api, Metric(), true));
            Assert.Equal("2.50 kg", MyUnit.ConvertMassFromApiToVisibleStringValue(2.5, Metric()));
            // 0.5 / 12 ft is half an inch.
            Assert.Equal("1/2\"", MyUnit.ConvertPipeSizeFromApiToVisibleStringValue(0.5 / 12, Imperial(), true));
            // 10 ft² is 0.929 m², shown to the passed 0.1 accuracy as "0.9 m²".
            Assert.Equal("0.9 m²", MyUnit.ConvertFromApiToVisibleStringValue(10, Metric(), UnitType.UT_Area, false, null, 0.1));
            bool converted = true;
            Assert.Equal("0.09", MyUnit.ConvertFromApiToVisibleStringValue(1.0, Metric(), UnitType.UT_Area, ref converted, false));
            Assert.True(converted);

            // The flag is reset before each parse so the assertion after it shows the parse itself
            // set it.
            converted = false;
            Assert.Equal(api, MyUnit.ConvertLengthToApiFromVisibleStringValue("5' - 3 1/2\"", Imperial(), ref converted), 9);
            Assert.True(converted);
            converted = false;
            // 45° parses to π/4 radians.
            Assert.Equal(Math.PI / 4, MyUnit.ConvertAngleToApiFromVisibleStringValue("45°", Metric(), ref converted), 9);
            converted = false;
            // Text that is not a number gives 0 and leaves the flag false.
            Assert.Equal(0, MyUnit.ConvertAreaToApiFromVisibleStringValue("abc", Metric(), ref converted));
            Assert.False(converted);
        }

        [Fact]
        public void DocumentHelpers_FeetInchText_AndTypeCatalogStrings()
        {
            // In metric the 100 is taken as millimetres; in imperial the 6 is used instead, as
            // inches, giving 0.5 ft.
            Assert.Equal(100 / 304.8, MyUnit.DefaultLengthToApiByDocumentUnits(Metric(), 100, 6), 9);
            Assert.Equal(0.5, MyUnit.DefaultLengthToApiByDocumentUnits(Imperial(), 100, 6), 9);
            Assert.Equal(DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES, MyUnit.GetDisplayUnitType(Imperial(), UnitType.UT_Length));
            Assert.Equal(DisplayUnitType.DUT_DECIMAL_INCHES, MyUnit.GetLengthDisplayUnitTypeMillimetersOrDecmalInches(Imperial()));
            // In metric documents the value is floored: 12.9 becomes 12.
            Assert.Equal(12, MyUnit.FloorValueIfMillimeters(Metric(), 12.9));
            Assert.False(MyUnit.IsValidUnitType(UnitType.UT_Number));

            Assert.True(MyUnit.CheckStringForFractions("2' - 4 5/8\""));
            Assert.False(MyUnit.CheckStringForFractions("2.5'"));
            Assert.Equal("5'", "5' - 3 1/2\"".GetFeetsPartFromFeetFractionalInches());
            Assert.Equal(12, UnitsHelperUtils.RemoveInchFeetSymbol("12\""));
            // A whole inch value parses to 12, while a mixed fraction such as 3 1/2 gives 0.
            Assert.Equal(0, UnitsHelperUtils.RemoveInchFeetSymbol("3 1/2\""));

            Assert.Equal("LENGTH", TypeCatalogUtils.ParameterTypeDescription(new Definition { ParameterType = ParameterType.Length, UnitType = UnitType.UT_Length }));
            Assert.Equal("OTHER", TypeCatalogUtils.ParameterTypeDescription(new Definition { ParameterType = ParameterType.Text }));
            Assert.Equal("MILLIMETERS", TypeCatalogUtils.ParameterUnitsDescription(new FamilyParameter(Metric(), new Definition { UnitType = UnitType.UT_Length })));
            // A text parameter has no unit description and yields null.
            Assert.Null(TypeCatalogUtils.ParameterUnitsDescription(new FamilyParameter(Metric(), new Definition { ParameterType = ParameterType.Text })));
        }

        [Fact]
        public void PascalsAndLitersPerSecond_ToParameterUnit_GoThroughInternalUnitsOnce()
        {
            var doc = WithUnit(WithUnit(Metric(), UnitType.UT_Piping_Pressure, DisplayUnitType.DUT_PASCALS, 0.01), UnitType.UT_HVAC_Airflow, DisplayUnitType.DUT_LITERS_PER_SECOND, 0.01);
            // With the parameter shown in pascals or litres per second, the value must come back
            // unchanged; converting twice through internal units would scale it.
            Assert.Equal(100, 100.0.DUT_PASCALS_To_Parameter_Dut(Param(doc, UnitType.UT_Piping_Pressure, 0)), 9);
            Assert.Equal(10, 10.0.DUT_LITERS_PER_SECOND_To_Parameter_Dut(Param(doc, UnitType.UT_HVAC_Airflow, 0)), 9);
        }

        [Fact]
        public void ForceRatios_AgreeWithRevitsConverter()
        {
            foreach (var dut in new[] { DisplayUnitType.DUT_POUNDS_FORCE, DisplayUnitType.DUT_KIPS, DisplayUnitType.DUT_KILONEWTONS,
                DisplayUnitType.DUT_KILONEWTON_METERS_PER_DEGREE, DisplayUnitType.DUT_KILONEWTON_METERS_PER_DEGREE_PER_METER, DisplayUnitType.DUT_KIP_FEET_PER_DEGREE, DisplayUnitType.DUT_KIP_FEET_PER_DEGREE_PER_FOOT })
            {
                // The ratio table must match the converter to 12 digits for each of these seven
                // force units.
                Assert.Equal(MyUnit.ConvertFromInternalUnits(1, dut), MyUnit.CovertFromAPI(dut, 1), 12);
            }
            // 1 kN is about 224.808943 lbf.
            Assert.Equal(224.808943, MyUnit.CovertBetweenValues(1, DisplayUnitType.DUT_KILONEWTONS, DisplayUnitType.DUT_POUNDS_FORCE), 5);
        }

        [Fact]
        public void InchPart_OfRevitsFeetInchText_KeepsTheRoundedFraction()
        {
            // The inch part rounds 3 1/2 up to 4; a whole 3 stays 3.
            Assert.Equal("4\"", "5' - 3 1/2\"".GetInchesPartFromFeetFractionalInches());
            Assert.Equal("3\"", "5' - 3\"".GetInchesPartFromFeetFractionalInches());
        }
    }
}
