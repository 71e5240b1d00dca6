// Stand-in for Revit's units (Autodesk.Revit.DB.Units, FormatOptions, FormatValueOptions,
// UnitFormatUtils, UnitUtils, LabelUtils, Document.GetUnits / SetUnits / DisplayUnitSystem; Revit API
// up to 2021). Internal units are Revit's: feet, kilograms, seconds, radians, kelvin (amperes and
// candelas as SI). A display unit's factor is worked out from its size in SI and its power of length:
// display = internal * 0.3048^L / (SI size of one display unit). A new document has metric units;
// doc.SetUnits(new Units(UnitSystem.Imperial)) makes an imperial one, and single format options are
// changed the way a project's are: units = doc.GetUnits(); units.SetFormatOptions(ut, fo); doc.SetUnits(units).
// Formatting uses '.' as the decimal symbol and no digit grouping; fractional inch formats print as
// 5' - 3 1/2" and 3 1/2".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// The units of a document: one FormatOptions per unit type.
    /// </summary>
    public partial class Units
    {
        private readonly Dictionary<UnitType, FormatOptions> _formatOptions = new Dictionary<UnitType, FormatOptions>();

        /// <summary>
        /// Units with the default format options of the given system.
        /// </summary>
        public Units(UnitSystem unitSystem)
        {
            SystemOfUnits = unitSystem;
            foreach (var entry in UnitTables.Defaults)
            {
                var d = unitSystem == UnitSystem.Metric ? entry.Value.Metric : entry.Value.Imperial;
                _formatOptions[entry.Key] = new FormatOptions(d.Unit, d.Symbol, d.Accuracy);
            }
        }

        internal Units(Units other)
        {
            SystemOfUnits = other.SystemOfUnits;
            foreach (var entry in other._formatOptions)
            {
                _formatOptions[entry.Key] = new FormatOptions(entry.Value);
            }
        }

        internal UnitSystem SystemOfUnits { get; }

        /// <summary>
        /// A copy of the format options for the unit type: changing it leaves these units as they are.
        /// </summary>
        public FormatOptions GetFormatOptions(UnitType unitType)
        {
            // Only the eleven unit types listed in UnitTables.Defaults (length, area, volume,
            // angle, number, mass and a few duct, pipe and airflow types) have format options in
            // this stub. Revit keeps format options for every unit type, force and electrical ones
            // included. So here GetFormatOptions, SetFormatOptions and Format throw
            // ArgumentException for a type such as UT_Force, where Revit returns or accepts
            // options. Likewise UT_Mass allows only kilograms here, while Revit also offers units
            // such as pounds mass and tonnes.
            if (!_formatOptions.TryGetValue(unitType, out var fo))
            {
                throw new ArgumentException("The unit type is not valid.", nameof(unitType));
            }
            return new FormatOptions(fo);
        }

        /// <summary>
        /// Stores a copy; the display unit must be one the unit type allows.
        /// </summary>
        public void SetFormatOptions(UnitType unitType, FormatOptions options)
        {
            if (!UnitUtils.IsValidUnitType(unitType) || !UnitTables.IsValidDisplayUnit(unitType, options.DisplayUnits))
            {
                throw new ArgumentException("The display unit is not valid for the unit type.", nameof(options));
            }
            _formatOptions[unitType] = new FormatOptions(options);
        }
    }

    /// <summary>
    /// How values of one unit type are shown: display unit, rounding, symbol.
    /// </summary>
    public partial class FormatOptions
    {
        public FormatOptions(DisplayUnitType displayUnits, double accuracy)
            : this(displayUnits, UnitSymbolType.UST_NONE, accuracy)
        {
        }

        public FormatOptions(DisplayUnitType displayUnits, UnitSymbolType unitSymbol, double accuracy)
        {
            DisplayUnits = displayUnits;
            UnitSymbol = unitSymbol;
            Accuracy = accuracy;
        }

        public FormatOptions(FormatOptions other)
            : this(other.DisplayUnits, other.UnitSymbol, other.Accuracy)
        {
            SuppressTrailingZeros = other.SuppressTrailingZeros;
        }

        public DisplayUnitType DisplayUnits { get; set; }

        /// <summary>
        /// The step values are rounded to, in the display unit (feet for feet and fractional inches).
        /// </summary>
        public double Accuracy { get; set; }

        public UnitSymbolType UnitSymbol { get; set; }

        public bool SuppressTrailingZeros { get; set; }

        /// <summary>
        /// UST_NONE followed by the symbols the display unit may carry.
        /// </summary>
        public static IList<UnitSymbolType> GetValidUnitSymbols(DisplayUnitType displayUnits)
        {
            var result = new List<UnitSymbolType> { UnitSymbolType.UST_NONE };
            result.AddRange(UnitTables.Symbols.Where(s => s.Value.Unit == displayUnits).Select(s => s.Key));
            return result;
        }
    }

    /// <summary>
    /// Options for one Format call.
    /// </summary>
    public partial class FormatValueOptions
    {
        private FormatOptions _formatOptions;

        /// <summary>
        /// True: a symbol is shown even when the format options choose none.
        /// </summary>
        public bool AppendUnitSymbol { get; set; }

        public void SetFormatOptions(FormatOptions formatOptions)
        {
            _formatOptions = new FormatOptions(formatOptions);
        }

        public FormatOptions GetFormatOptions()
        {
            return _formatOptions == null ? null : new FormatOptions(_formatOptions);
        }
    }

    /// <summary>
    /// Formats internal values as text in a display unit and parses such text back.
    /// </summary>
    public static partial class UnitFormatUtils
    {
        /// <summary>
        /// Converts to the display unit of the options (or of the units), rounds to their accuracy
        /// unless maxAccuracy, and adds the symbol. forEditing changes nothing here: no digit grouping
        /// is used either way.
        /// </summary>
        public static string Format(Units units, UnitType unitType, double value, bool maxAccuracy, bool forEditing, FormatValueOptions options)
        {
            var fo = options?.GetFormatOptions() ?? units.GetFormatOptions(unitType);
            if (!UnitTables.IsValidDisplayUnit(unitType, fo.DisplayUnits))
            {
                throw new ArgumentException("The display unit is not valid for the unit type.", nameof(options));
            }

            double display = UnitUtils.ConvertFromInternalUnits(value, fo.DisplayUnits);
            if (fo.DisplayUnits == DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES)
            {
                return UnitTables.FormatFractional(display * 12.0, fo.Accuracy * 12.0, true);
            }
            if (fo.DisplayUnits == DisplayUnitType.DUT_FRACTIONAL_INCHES)
            {
                return UnitTables.FormatFractional(display, fo.Accuracy, false);
            }

            // Every unit not special-cased above, including DUT_DEGREES_AND_MINUTES and
            // DUT_METERS_CENTIMETERS, takes this plain decimal path. It prints a single number of
            // degrees or meters, such as 12.5 rather than degrees and minutes. Revit writes these
            // units split into degrees and minutes, or meters and centimeters.
            string text;
            if (maxAccuracy || fo.Accuracy <= 0)
            {
                // The invariant culture always yields '.' and no grouping here. Revit instead
                // takes the decimal symbol and digit grouping from the Units object and drops the
                // grouping when forEditing is true, so forEditing and the document's separator
                // settings make no difference in this stub.
                text = display.ToString("0.############", CultureInfo.InvariantCulture);
            }
            else
            {
                double rounded = Math.Round(display / fo.Accuracy, MidpointRounding.AwayFromZero) * fo.Accuracy;
                text = rounded.ToString("F" + UnitTables.Decimals(fo.Accuracy), CultureInfo.InvariantCulture);
                if (fo.SuppressTrailingZeros && text.Contains("."))
                {
                    text = text.TrimEnd('0').TrimEnd('.');
                }
            }
            if (text == "-0")
            {
                text = "0";
            }

            var symbol = fo.UnitSymbol;
            if (symbol == UnitSymbolType.UST_NONE && options != null && options.AppendUnitSymbol)
            {
                symbol = FormatOptions.GetValidUnitSymbols(fo.DisplayUnits).FirstOrDefault(s => s != UnitSymbolType.UST_NONE);
            }
            if (symbol != UnitSymbolType.UST_NONE)
            {
                var label = LabelUtils.GetLabelFor(symbol);
                text += UnitTables.NoSpaceSymbols.Contains(symbol) ? label : " " + label;
            }
            return text;
        }

        /// <summary>
        /// Reads text shown in the display unit of the unit type: a number, a number with the symbol of
        /// any unit the type allows, or feet and inches (5' - 3 1/2", 5', 3 1/2") for lengths.
        /// Unreadable text gives false and 0.
        /// </summary>
        public static bool TryParse(Units units, UnitType unitType, string stringToParse, out double value)
        {
            value = 0;
            var dut = units.GetFormatOptions(unitType).DisplayUnits;
            var text = (stringToParse ?? "").Trim();
            if (text.Length == 0)
            {
                return false;
            }

            bool lengthUnits = UnitTables.IsValidDisplayUnit(UnitType.UT_Length, dut);
            if (lengthUnits && (text.Contains("'") || text.Contains("\"")))
            {
                if (!UnitTables.TryParseFeetInches(text, out double feet))
                {
                    return false;
                }
                value = feet;
                return true;
            }

            foreach (var symbol in UnitTables.Symbols
                .Where(s => UnitTables.IsValidDisplayUnit(unitType, s.Value.Unit))
                .OrderByDescending(s => s.Value.Text.Length))
            {
                var label = symbol.Value.Text;
                if (text.EndsWith(label, StringComparison.Ordinal)
                    && UnitTables.TryParseNumber(text.Substring(0, text.Length - label.Length), out double number))
                {
                    value = UnitUtils.ConvertToInternalUnits(number, symbol.Value.Unit);
                    return true;
                }
            }

            if (UnitTables.TryParseNumber(text, out double plain))
            {
                value = UnitUtils.ConvertToInternalUnits(plain, dut);
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Conversion between internal units and display units, and the catalog names of units.
    /// </summary>
    public static partial class UnitUtils
    {
        public static double ConvertToInternalUnits(double value, DisplayUnitType displayUnit)
        {
            switch (displayUnit)
            {
                case DisplayUnitType.DUT_CELSIUS:
                    return value + 273.15;
                case DisplayUnitType.DUT_FAHRENHEIT:
                    return (value + 459.67) / 1.8;
                case DisplayUnitType.DUT_SLOPE_DEGREES:
                    return Math.Tan(value * Math.PI / 180.0);
                default:
                    return value / UnitTables.Factor(displayUnit);
            }
        }

        public static double ConvertFromInternalUnits(double value, DisplayUnitType displayUnit)
        {
            switch (displayUnit)
            {
                case DisplayUnitType.DUT_CELSIUS:
                    return value - 273.15;
                case DisplayUnitType.DUT_FAHRENHEIT:
                    return value * 1.8 - 459.67;
                case DisplayUnitType.DUT_SLOPE_DEGREES:
                    return Math.Atan(value) * 180.0 / Math.PI;
                default:
                    return value * UnitTables.Factor(displayUnit);
            }
        }

        /// <summary>
        /// True for the unit types that have format options.
        /// </summary>
        public static bool IsValidUnitType(UnitType unitType)
        {
            return UnitTables.Defaults.ContainsKey(unitType);
        }

        /// <summary>
        /// False for DUT_UNDEFINED, DUT_CUSTOM and numbers that name no unit.
        /// </summary>
        public static bool IsValidDisplayUnit(DisplayUnitType displayUnit)
        {
            return UnitTables.Sizes.ContainsKey(displayUnit) || displayUnit == DisplayUnitType.DUT_CELSIUS
                || displayUnit == DisplayUnitType.DUT_FAHRENHEIT || displayUnit == DisplayUnitType.DUT_SLOPE_DEGREES;
        }

        /// <summary>
        /// The unit type's name in type catalogs, e.g. "LENGTH", "HVAC_AIRFLOW".
        /// </summary>
        public static string GetTypeCatalogString(UnitType unitType)
        {
            if (!IsValidUnitType(unitType))
            {
                throw new ArgumentException("The unit type is not valid.", nameof(unitType));
            }
            return unitType.ToString().Substring(3).ToUpperInvariant();
        }

        /// <summary>
        /// The display unit's name in type catalogs, e.g. "MILLIMETERS", "FEET", "INCHES", "DEGREES".
        /// </summary>
        public static string GetTypeCatalogString(DisplayUnitType displayUnit)
        {
            if (!IsValidDisplayUnit(displayUnit))
            {
                throw new ArgumentException("The display unit is not valid.", nameof(displayUnit));
            }
            switch (displayUnit)
            {
                case DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES:
                    return "FEET";
                case DisplayUnitType.DUT_FRACTIONAL_INCHES:
                    return "INCHES";
                case DisplayUnitType.DUT_METERS_CENTIMETERS:
                    return "METERS";
            }
            var name = displayUnit.ToString().Substring(4);
            return name.StartsWith("DECIMAL_") ? name.Substring(8) : name;
        }
    }

    /// <summary>
    /// User-visible names of units and symbols.
    /// </summary>
    public static partial class LabelUtils
    {
        /// <summary>
        /// The unit's name, e.g. "Millimeters", "Feet and fractional inches".
        /// </summary>
        public static string GetLabelFor(DisplayUnitType displayUnit)
        {
            if (!UnitUtils.IsValidDisplayUnit(displayUnit))
            {
                throw new ArgumentException("The display unit is not valid.", nameof(displayUnit));
            }
            switch (displayUnit)
            {
                case DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES:
                    return "Feet and fractional inches";
                case DisplayUnitType.DUT_METERS_CENTIMETERS:
                    return "Meters and centimeters";
            }
            var words = displayUnit.ToString().Substring(4).ToLowerInvariant().Replace("_us", "_US").Split('_');
            var label = string.Join(" ", words);
            return char.ToUpperInvariant(label[0]) + label.Substring(1);
        }

        /// <summary>
        /// The symbol exactly as Format appends it, e.g. "mm"; "" for UST_NONE.
        /// </summary>
        public static string GetLabelFor(UnitSymbolType symbol)
        {
            return UnitTables.Symbols.TryGetValue(symbol, out var s) ? s.Text : "";
        }
    }

    /// <summary>
    /// The units members of a document.
    /// </summary>
    public partial class Document
    {
        private Units _units = new Units(UnitSystem.Metric);

        /// <summary>
        /// A copy of the document's units; changes take effect through SetUnits.
        /// </summary>
        public Units GetUnits()
        {
            return new Units(_units);
        }

        /// <summary>
        /// Replaces the document's units with a copy; a rolled-back transaction restores the old ones.
        /// </summary>
        public void SetUnits(Units units)
        {
            var old = _units;
            _units = new Units(units);
            AddUndo(() => _units = old);
        }

        /// <summary>
        /// The system the document's units were made from.
        /// </summary>
        public DisplayUnit DisplayUnitSystem => _units.SystemOfUnits == UnitSystem.Metric ? DisplayUnit.METRIC : DisplayUnit.IMPERIAL;
    }

    /// <summary>
    /// Unit sizes, symbols, defaults and the fractional-inch text shared by the classes above.
    /// </summary>
    internal static class UnitTables
    {
        private const double Ft = 0.3048, In = 0.0254, Lb = 0.45359237, Lbf = 4.4482216152605, Kip = 1000 * Lbf,
            Kgf = 9.80665, Gal = 3.785411784e-3, Btu = 1055.05585262, Cal = 4.1868, InWater = 248.84,
            FtWater = 2989.067, Deg = Math.PI / 180.0;

        /// <summary>
        /// SI size of one display unit and the power of length in its SI dimension (kg, m, s, A, K, cd).
        /// </summary>
        internal static readonly Dictionary<DisplayUnitType, (double Si, int L)> Sizes = new Dictionary<DisplayUnitType, (double, int)>
        {
            // length, area, volume
            { DisplayUnitType.DUT_METERS, (1, 1) }, { DisplayUnitType.DUT_CENTIMETERS, (0.01, 1) },
            { DisplayUnitType.DUT_MILLIMETERS, (0.001, 1) }, { DisplayUnitType.DUT_DECIMAL_FEET, (Ft, 1) },
            { DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES, (Ft, 1) }, { DisplayUnitType.DUT_DECIMAL_INCHES, (In, 1) },
            { DisplayUnitType.DUT_FRACTIONAL_INCHES, (In, 1) }, { DisplayUnitType.DUT_METERS_CENTIMETERS, (1, 1) },
            { DisplayUnitType.DUT_SQUARE_FEET, (Ft * Ft, 2) }, { DisplayUnitType.DUT_SQUARE_INCHES, (In * In, 2) },
            { DisplayUnitType.DUT_SQUARE_METERS, (1, 2) }, { DisplayUnitType.DUT_SQUARE_CENTIMETERS, (1e-4, 2) },
            { DisplayUnitType.DUT_SQUARE_MILLIMETERS, (1e-6, 2) }, { DisplayUnitType.DUT_ACRES, (4046.8564224, 2) },
            { DisplayUnitType.DUT_HECTARES, (1e4, 2) },
            { DisplayUnitType.DUT_CUBIC_FEET, (Ft * Ft * Ft, 3) }, { DisplayUnitType.DUT_CUBIC_INCHES, (In * In * In, 3) },
            { DisplayUnitType.DUT_CUBIC_METERS, (1, 3) }, { DisplayUnitType.DUT_CUBIC_CENTIMETERS, (1e-6, 3) },
            { DisplayUnitType.DUT_CUBIC_MILLIMETERS, (1e-9, 3) }, { DisplayUnitType.DUT_CUBIC_YARDS, (27 * Ft * Ft * Ft, 3) },
            { DisplayUnitType.DUT_LITERS, (1e-3, 3) }, { DisplayUnitType.DUT_GALLONS_US, (Gal, 3) },
            // angle, slope, plain numbers, mass
            { DisplayUnitType.DUT_DECIMAL_DEGREES, (Deg, 0) }, { DisplayUnitType.DUT_DEGREES_AND_MINUTES, (Deg, 0) },
            { DisplayUnitType.DUT_RISE_OVER_INCHES, (1 / 12.0, 0) }, { DisplayUnitType.DUT_RISE_OVER_FOOT, (1, 0) },
            { DisplayUnitType.DUT_GENERAL, (1, 0) }, { DisplayUnitType.DUT_FIXED, (1, 0) },
            { DisplayUnitType.DUT_PERCENTAGE, (0.01, 0) }, { DisplayUnitType.DUT_KILOGRAMS_MASS, (1, 0) },
            // density (kg/m3), dynamic viscosity (Pa s)
            { DisplayUnitType.DUT_KILOGRAMS_PER_CUBIC_METER, (1, -3) }, { DisplayUnitType.DUT_POUNDS_MASS_PER_CUBIC_FOOT, (Lb / (Ft * Ft * Ft), -3) },
            { DisplayUnitType.DUT_POUNDS_MASS_PER_CUBIC_INCH, (Lb / (In * In * In), -3) },
            { DisplayUnitType.DUT_PASCAL_SECONDS, (1, -1) }, { DisplayUnitType.DUT_CENTIPOISES, (1e-3, -1) },
            { DisplayUnitType.DUT_POUNDS_MASS_PER_FOOT_SECOND, (Lb / Ft, -1) }, { DisplayUnitType.DUT_POUNDS_MASS_PER_FOOT_HOUR, (Lb / Ft / 3600, -1) },
            // velocity, flow (m3/s), flow per area (m/s)
            { DisplayUnitType.DUT_METERS_PER_SECOND, (1, 1) }, { DisplayUnitType.DUT_FEET_PER_MINUTE, (Ft / 60, 1) },
            { DisplayUnitType.DUT_CENTIMETERS_PER_MINUTE, (0.01 / 60, 1) }, { DisplayUnitType.DUT_FEET_PER_SECOND, (Ft, 1) },
            { DisplayUnitType.DUT_CUBIC_FEET_PER_MINUTE, (Ft * Ft * Ft / 60, 3) }, { DisplayUnitType.DUT_LITERS_PER_SECOND, (1e-3, 3) },
            { DisplayUnitType.DUT_CUBIC_METERS_PER_SECOND, (1, 3) }, { DisplayUnitType.DUT_CUBIC_METERS_PER_HOUR, (1 / 3600.0, 3) },
            { DisplayUnitType.DUT_GALLONS_US_PER_MINUTE, (Gal / 60, 3) }, { DisplayUnitType.DUT_GALLONS_US_PER_HOUR, (Gal / 3600, 3) },
            { DisplayUnitType.DUT_CUBIC_FEET_PER_MINUTE_SQUARE_FOOT, (Ft / 60, 1) }, { DisplayUnitType.DUT_LITERS_PER_SECOND_SQUARE_METER, (1e-3, 1) },
            // pressure and stress (Pa), pressure per length (Pa/m)
            { DisplayUnitType.DUT_PASCALS, (1, -1) }, { DisplayUnitType.DUT_KILOPASCALS, (1e3, -1) },
            { DisplayUnitType.DUT_MEGAPASCALS, (1e6, -1) }, { DisplayUnitType.DUT_POUNDS_FORCE_PER_SQUARE_INCH, (Lbf / (In * In), -1) },
            { DisplayUnitType.DUT_INCHES_OF_MERCURY, (3386.389, -1) }, { DisplayUnitType.DUT_MILLIMETERS_OF_MERCURY, (133.322387415, -1) },
            { DisplayUnitType.DUT_ATMOSPHERES, (101325, -1) }, { DisplayUnitType.DUT_BARS, (1e5, -1) },
            { DisplayUnitType.DUT_INCHES_OF_WATER, (InWater, -1) }, { DisplayUnitType.DUT_FEET_OF_WATER, (FtWater, -1) },
            { DisplayUnitType.DUT_NEWTONS_PER_SQUARE_METER, (1, -1) }, { DisplayUnitType.DUT_DECANEWTONS_PER_SQUARE_METER, (10, -1) },
            { DisplayUnitType.DUT_KILONEWTONS_PER_SQUARE_METER, (1e3, -1) }, { DisplayUnitType.DUT_MEGANEWTONS_PER_SQUARE_METER, (1e6, -1) },
            { DisplayUnitType.DUT_KILOGRAMS_FORCE_PER_SQUARE_METER, (Kgf, -1) }, { DisplayUnitType.DUT_TONNES_FORCE_PER_SQUARE_METER, (1e3 * Kgf, -1) },
            { DisplayUnitType.DUT_KIPS_PER_SQUARE_FOOT, (Kip / (Ft * Ft), -1) }, { DisplayUnitType.DUT_POUNDS_FORCE_PER_SQUARE_FOOT, (Lbf / (Ft * Ft), -1) },
            { DisplayUnitType.DUT_KIPS_PER_SQUARE_INCH, (Kip / (In * In), -1) },
            { DisplayUnitType.DUT_PASCALS_PER_METER, (1, -2) }, { DisplayUnitType.DUT_INCHES_OF_WATER_PER_100FT, (InWater / (100 * Ft), -2) },
            { DisplayUnitType.DUT_FEET_OF_WATER_PER_100FT, (FtWater / (100 * Ft), -2) },
            // energy (J), power (W), power per area (W/m2)
            { DisplayUnitType.DUT_JOULES, (1, 2) }, { DisplayUnitType.DUT_BRITISH_THERMAL_UNITS, (Btu, 2) },
            { DisplayUnitType.DUT_CALORIES, (Cal, 2) }, { DisplayUnitType.DUT_KILOCALORIES, (1e3 * Cal, 2) },
            { DisplayUnitType.DUT_KILOWATT_HOURS, (3.6e6, 2) }, { DisplayUnitType.DUT_THERMS, (1.05505585262e8, 2) },
            { DisplayUnitType.DUT_WATTS, (1, 2) }, { DisplayUnitType.DUT_KILOWATTS, (1e3, 2) },
            { DisplayUnitType.DUT_BRITISH_THERMAL_UNITS_PER_HOUR, (Btu / 3600, 2) }, { DisplayUnitType.DUT_BRITISH_THERMAL_UNITS_PER_SECOND, (Btu, 2) },
            { DisplayUnitType.DUT_CALORIES_PER_SECOND, (Cal, 2) }, { DisplayUnitType.DUT_KILOCALORIES_PER_SECOND, (1e3 * Cal, 2) },
            { DisplayUnitType.DUT_HORSEPOWER, (745.69987158227, 2) }, { DisplayUnitType.DUT_VOLT_AMPERES, (1, 2) },
            { DisplayUnitType.DUT_KILOVOLT_AMPERES, (1e3, 2) },
            { DisplayUnitType.DUT_WATTS_PER_SQUARE_METER, (1, 0) }, { DisplayUnitType.DUT_WATTS_PER_SQUARE_FOOT, (1 / (Ft * Ft), 0) },
            // electrical, frequency, light
            { DisplayUnitType.DUT_AMPERES, (1, 0) }, { DisplayUnitType.DUT_KILOAMPERES, (1e3, 0) },
            { DisplayUnitType.DUT_MILLIAMPERES, (1e-3, 0) }, { DisplayUnitType.DUT_VOLTS, (1, 2) },
            { DisplayUnitType.DUT_KILOVOLTS, (1e3, 2) }, { DisplayUnitType.DUT_MILLIVOLTS, (1e-3, 2) },
            { DisplayUnitType.DUT_HERTZ, (1, 0) }, { DisplayUnitType.DUT_CYCLES_PER_SECOND, (1, 0) },
            { DisplayUnitType.DUT_CANDELAS, (1, 0) }, { DisplayUnitType.DUT_CANDLEPOWER, (1, 0) },
            { DisplayUnitType.DUT_LUMENS, (1, 0) }, { DisplayUnitType.DUT_LUX, (1, -2) },
            { DisplayUnitType.DUT_FOOTCANDLES, (1 / (Ft * Ft), -2) }, { DisplayUnitType.DUT_CANDELAS_PER_SQUARE_METER, (1, -2) },
            { DisplayUnitType.DUT_FOOTLAMBERTS, (1 / (Math.PI * Ft * Ft), -2) },
            // temperature scales (the offsets of Celsius and Fahrenheit are applied by UnitUtils)
            { DisplayUnitType.DUT_KELVIN, (1, 0) }, { DisplayUnitType.DUT_RANKINE, (1 / 1.8, 0) },
            { DisplayUnitType.DUT_INVERSE_DEGREES_CELSIUS, (1, 0) }, { DisplayUnitType.DUT_INVERSE_DEGREES_FAHRENHEIT, (1.8, 0) },
            // force (N), force per length (N/m)
            { DisplayUnitType.DUT_NEWTONS, (1, 1) }, { DisplayUnitType.DUT_DECANEWTONS, (10, 1) },
            { DisplayUnitType.DUT_KILONEWTONS, (1e3, 1) }, { DisplayUnitType.DUT_MEGANEWTONS, (1e6, 1) },
            { DisplayUnitType.DUT_KILOGRAMS_FORCE, (Kgf, 1) }, { DisplayUnitType.DUT_TONNES_FORCE, (1e3 * Kgf, 1) },
            { DisplayUnitType.DUT_KIPS, (Kip, 1) }, { DisplayUnitType.DUT_POUNDS_FORCE, (Lbf, 1) },
            { DisplayUnitType.DUT_NEWTONS_PER_METER, (1, 0) }, { DisplayUnitType.DUT_DECANEWTONS_PER_METER, (10, 0) },
            { DisplayUnitType.DUT_KILONEWTONS_PER_METER, (1e3, 0) }, { DisplayUnitType.DUT_MEGANEWTONS_PER_METER, (1e6, 0) },
            { DisplayUnitType.DUT_KILOGRAMS_FORCE_PER_METER, (Kgf, 0) }, { DisplayUnitType.DUT_TONNES_FORCE_PER_METER, (1e3 * Kgf, 0) },
            { DisplayUnitType.DUT_KIPS_PER_FOOT, (Kip / Ft, 0) }, { DisplayUnitType.DUT_KIPS_PER_INCH, (Kip / In, 0) },
            { DisplayUnitType.DUT_POUNDS_FORCE_PER_FOOT, (Lbf / Ft, 0) },
            // moment (N m), moment per length (N m/m), unit weight (N/m3)
            { DisplayUnitType.DUT_NEWTON_METERS, (1, 2) }, { DisplayUnitType.DUT_DECANEWTON_METERS, (10, 2) },
            { DisplayUnitType.DUT_KILONEWTON_METERS, (1e3, 2) }, { DisplayUnitType.DUT_MEGANEWTON_METERS, (1e6, 2) },
            { DisplayUnitType.DUT_KILOGRAM_FORCE_METERS, (Kgf, 2) }, { DisplayUnitType.DUT_TONNE_FORCE_METERS, (1e3 * Kgf, 2) },
            { DisplayUnitType.DUT_KIP_FEET, (Kip * Ft, 2) }, { DisplayUnitType.DUT_POUND_FORCE_FEET, (Lbf * Ft, 2) },
            { DisplayUnitType.DUT_NEWTON_METERS_PER_METER, (1, 1) }, { DisplayUnitType.DUT_DECANEWTON_METERS_PER_METER, (10, 1) },
            { DisplayUnitType.DUT_KILONEWTON_METERS_PER_METER, (1e3, 1) }, { DisplayUnitType.DUT_MEGANEWTON_METERS_PER_METER, (1e6, 1) },
            { DisplayUnitType.DUT_KILOGRAM_FORCE_METERS_PER_METER, (Kgf, 1) }, { DisplayUnitType.DUT_TONNE_FORCE_METERS_PER_METER, (1e3 * Kgf, 1) },
            { DisplayUnitType.DUT_KIP_FEET_PER_FOOT, (Kip, 1) }, { DisplayUnitType.DUT_POUND_FORCE_FEET_PER_FOOT, (Lbf, 1) },
            { DisplayUnitType.DUT_KILONEWTONS_PER_CUBIC_METER, (1e3, -2) }, { DisplayUnitType.DUT_KIPS_PER_CUBIC_FOOT, (Kip / (Ft * Ft * Ft), -2) },
            { DisplayUnitType.DUT_KIPS_PER_CUBIC_INCH, (Kip / (In * In * In), -2) }, { DisplayUnitType.DUT_POUNDS_FORCE_PER_CUBIC_FOOT, (Lbf / (Ft * Ft * Ft), -2) },
            // rotational springs (N m/rad, N m/rad/m), flexibilities (m/N, m2/N, m3/N, 1/N)
            { DisplayUnitType.DUT_KILONEWTON_METERS_PER_DEGREE, (1e3 / Deg, 2) }, { DisplayUnitType.DUT_KIP_FEET_PER_DEGREE, (Kip * Ft / Deg, 2) },
            { DisplayUnitType.DUT_KILONEWTON_METERS_PER_DEGREE_PER_METER, (1e3 / Deg, 1) }, { DisplayUnitType.DUT_KIP_FEET_PER_DEGREE_PER_FOOT, (Kip / Deg, 1) },
            { DisplayUnitType.DUT_METERS_PER_KILONEWTON, (1e-3, 0) }, { DisplayUnitType.DUT_FEET_PER_KIP, (Ft / Kip, 0) },
            { DisplayUnitType.DUT_SQUARE_METERS_PER_KILONEWTON, (1e-3, 1) }, { DisplayUnitType.DUT_SQUARE_FEET_PER_KIP, (Ft * Ft / Kip, 1) },
            { DisplayUnitType.DUT_CUBIC_METERS_PER_KILONEWTON, (1e-3, 2) }, { DisplayUnitType.DUT_CUBIC_FEET_PER_KIP, (Ft * Ft * Ft / Kip, 2) },
            { DisplayUnitType.DUT_INVERSE_KILONEWTONS, (1e-3, -1) }, { DisplayUnitType.DUT_INVERSE_KIPS, (1 / Kip, -1) }
        };

        /// <summary>
        /// Display units per internal unit.
        /// </summary>
        internal static double Factor(DisplayUnitType dut)
        {
            if (!Sizes.TryGetValue(dut, out var size))
            {
                throw new ArgumentException("The display unit is not valid.", nameof(dut));
            }
            return Math.Pow(Ft, size.L) / size.Si;
        }

        internal static readonly Dictionary<UnitSymbolType, (DisplayUnitType Unit, string Text)> Symbols = new Dictionary<UnitSymbolType, (DisplayUnitType, string)>
        {
            { UnitSymbolType.UST_M, (DisplayUnitType.DUT_METERS, "m") }, { UnitSymbolType.UST_CM, (DisplayUnitType.DUT_CENTIMETERS, "cm") },
            { UnitSymbolType.UST_MM, (DisplayUnitType.DUT_MILLIMETERS, "mm") },
            { UnitSymbolType.UST_FOOT_SINGLE_QUOTE, (DisplayUnitType.DUT_DECIMAL_FEET, "'") },
            { UnitSymbolType.UST_INCH_DOUBLE_QUOTE, (DisplayUnitType.DUT_DECIMAL_INCHES, "\"") },
            { UnitSymbolType.UST_M_SUP_2, (DisplayUnitType.DUT_SQUARE_METERS, "m²") }, { UnitSymbolType.UST_CM_SUP_2, (DisplayUnitType.DUT_SQUARE_CENTIMETERS, "cm²") },
            { UnitSymbolType.UST_MM_SUP_2, (DisplayUnitType.DUT_SQUARE_MILLIMETERS, "mm²") }, { UnitSymbolType.UST_FT_SUP_2, (DisplayUnitType.DUT_SQUARE_FEET, "ft²") },
            { UnitSymbolType.UST_IN_SUP_2, (DisplayUnitType.DUT_SQUARE_INCHES, "in²") }, { UnitSymbolType.UST_ACRES, (DisplayUnitType.DUT_ACRES, "acres") },
            { UnitSymbolType.UST_HECTARES, (DisplayUnitType.DUT_HECTARES, "ha") },
            { UnitSymbolType.UST_M_SUP_3, (DisplayUnitType.DUT_CUBIC_METERS, "m³") }, { UnitSymbolType.UST_CM_SUP_3, (DisplayUnitType.DUT_CUBIC_CENTIMETERS, "cm³") },
            { UnitSymbolType.UST_MM_SUP_3, (DisplayUnitType.DUT_CUBIC_MILLIMETERS, "mm³") }, { UnitSymbolType.UST_FT_SUP_3, (DisplayUnitType.DUT_CUBIC_FEET, "ft³") },
            { UnitSymbolType.UST_IN_SUP_3, (DisplayUnitType.DUT_CUBIC_INCHES, "in³") }, { UnitSymbolType.UST_CY, (DisplayUnitType.DUT_CUBIC_YARDS, "CY") },
            { UnitSymbolType.UST_L, (DisplayUnitType.DUT_LITERS, "L") }, { UnitSymbolType.UST_GAL, (DisplayUnitType.DUT_GALLONS_US, "gal") },
            { UnitSymbolType.UST_DEGREE_SYMBOL, (DisplayUnitType.DUT_DECIMAL_DEGREES, "°") },
            { UnitSymbolType.UST_PERCENT_SIGN, (DisplayUnitType.DUT_PERCENTAGE, "%") },
            { UnitSymbolType.UST_KG_MASS, (DisplayUnitType.DUT_KILOGRAMS_MASS, "kg") },
            { UnitSymbolType.UST_M_PER_S, (DisplayUnitType.DUT_METERS_PER_SECOND, "m/s") }, { UnitSymbolType.UST_FPM, (DisplayUnitType.DUT_FEET_PER_MINUTE, "FPM") },
            { UnitSymbolType.UST_CM_PER_MIN, (DisplayUnitType.DUT_CENTIMETERS_PER_MINUTE, "cm/min") }, { UnitSymbolType.UST_FT_PER_S, (DisplayUnitType.DUT_FEET_PER_SECOND, "ft/s") },
            { UnitSymbolType.UST_CFM, (DisplayUnitType.DUT_CUBIC_FEET_PER_MINUTE, "CFM") }, { UnitSymbolType.UST_L_PER_S, (DisplayUnitType.DUT_LITERS_PER_SECOND, "L/s") },
            { UnitSymbolType.UST_M_SUP_3_PER_S, (DisplayUnitType.DUT_CUBIC_METERS_PER_SECOND, "m³/s") }, { UnitSymbolType.UST_CMH, (DisplayUnitType.DUT_CUBIC_METERS_PER_HOUR, "CMH") },
            { UnitSymbolType.UST_GPM, (DisplayUnitType.DUT_GALLONS_US_PER_MINUTE, "GPM") }, { UnitSymbolType.UST_GPH, (DisplayUnitType.DUT_GALLONS_US_PER_HOUR, "GPH") },
            { UnitSymbolType.UST_PA, (DisplayUnitType.DUT_PASCALS, "Pa") }, { UnitSymbolType.UST_KPA, (DisplayUnitType.DUT_KILOPASCALS, "kPa") },
            { UnitSymbolType.UST_MPA, (DisplayUnitType.DUT_MEGAPASCALS, "MPa") }, { UnitSymbolType.UST_PSI, (DisplayUnitType.DUT_POUNDS_FORCE_PER_SQUARE_INCH, "psi") },
            { UnitSymbolType.UST_IN_HG, (DisplayUnitType.DUT_INCHES_OF_MERCURY, "in-Hg") }, { UnitSymbolType.UST_MM_HG, (DisplayUnitType.DUT_MILLIMETERS_OF_MERCURY, "mm-Hg") },
            { UnitSymbolType.UST_ATM, (DisplayUnitType.DUT_ATMOSPHERES, "atm") }, { UnitSymbolType.UST_BAR, (DisplayUnitType.DUT_BARS, "bar") },
            { UnitSymbolType.UST_IN_WG, (DisplayUnitType.DUT_INCHES_OF_WATER, "in-wg") }, { UnitSymbolType.UST_FT_OF_WATER, (DisplayUnitType.DUT_FEET_OF_WATER, "FT") }
        };

        /// <summary>
        /// Symbols written straight after the number.
        /// </summary>
        internal static readonly HashSet<UnitSymbolType> NoSpaceSymbols = new HashSet<UnitSymbolType>
        {
            UnitSymbolType.UST_DEGREE_SYMBOL, UnitSymbolType.UST_PERCENT_SIGN, UnitSymbolType.UST_FOOT_SINGLE_QUOTE, UnitSymbolType.UST_INCH_DOUBLE_QUOTE
        };

        /// <summary>
        /// The display units each unit type allows.
        /// </summary>
        private static readonly Dictionary<UnitType, DisplayUnitType[]> ValidUnits = new Dictionary<UnitType, DisplayUnitType[]>
        {
            { UnitType.UT_Length, new[] { DisplayUnitType.DUT_METERS, DisplayUnitType.DUT_CENTIMETERS, DisplayUnitType.DUT_MILLIMETERS, DisplayUnitType.DUT_DECIMAL_FEET,
                DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES, DisplayUnitType.DUT_FRACTIONAL_INCHES, DisplayUnitType.DUT_DECIMAL_INCHES, DisplayUnitType.DUT_METERS_CENTIMETERS } },
            { UnitType.UT_Area, new[] { DisplayUnitType.DUT_SQUARE_FEET, DisplayUnitType.DUT_SQUARE_INCHES, DisplayUnitType.DUT_SQUARE_METERS, DisplayUnitType.DUT_SQUARE_CENTIMETERS,
                DisplayUnitType.DUT_SQUARE_MILLIMETERS, DisplayUnitType.DUT_ACRES, DisplayUnitType.DUT_HECTARES } },
            { UnitType.UT_Volume, new[] { DisplayUnitType.DUT_CUBIC_FEET, DisplayUnitType.DUT_CUBIC_INCHES, DisplayUnitType.DUT_CUBIC_METERS, DisplayUnitType.DUT_CUBIC_CENTIMETERS,
                DisplayUnitType.DUT_CUBIC_MILLIMETERS, DisplayUnitType.DUT_CUBIC_YARDS, DisplayUnitType.DUT_LITERS, DisplayUnitType.DUT_GALLONS_US } },
            { UnitType.UT_Angle, new[] { DisplayUnitType.DUT_DECIMAL_DEGREES, DisplayUnitType.DUT_DEGREES_AND_MINUTES } },
            { UnitType.UT_Number, new[] { DisplayUnitType.DUT_GENERAL, DisplayUnitType.DUT_FIXED, DisplayUnitType.DUT_PERCENTAGE } },
            { UnitType.UT_Mass, new[] { DisplayUnitType.DUT_KILOGRAMS_MASS } },
            { UnitType.UT_HVAC_Velocity, new[] { DisplayUnitType.DUT_METERS_PER_SECOND, DisplayUnitType.DUT_FEET_PER_MINUTE, DisplayUnitType.DUT_CENTIMETERS_PER_MINUTE,
                DisplayUnitType.DUT_FEET_PER_SECOND } },
            { UnitType.UT_HVAC_Airflow, new[] { DisplayUnitType.DUT_CUBIC_FEET_PER_MINUTE, DisplayUnitType.DUT_LITERS_PER_SECOND, DisplayUnitType.DUT_CUBIC_METERS_PER_SECOND,
                DisplayUnitType.DUT_CUBIC_METERS_PER_HOUR, DisplayUnitType.DUT_GALLONS_US_PER_MINUTE, DisplayUnitType.DUT_GALLONS_US_PER_HOUR } },
            { UnitType.UT_HVAC_DuctSize, new[] { DisplayUnitType.DUT_FRACTIONAL_INCHES, DisplayUnitType.DUT_DECIMAL_INCHES, DisplayUnitType.DUT_MILLIMETERS,
                DisplayUnitType.DUT_CENTIMETERS, DisplayUnitType.DUT_METERS, DisplayUnitType.DUT_DECIMAL_FEET } },
            { UnitType.UT_Piping_Pressure, new[] { DisplayUnitType.DUT_PASCALS, DisplayUnitType.DUT_KILOPASCALS, DisplayUnitType.DUT_MEGAPASCALS,
                DisplayUnitType.DUT_POUNDS_FORCE_PER_SQUARE_INCH, DisplayUnitType.DUT_INCHES_OF_MERCURY, DisplayUnitType.DUT_MILLIMETERS_OF_MERCURY,
                DisplayUnitType.DUT_ATMOSPHERES, DisplayUnitType.DUT_BARS, DisplayUnitType.DUT_INCHES_OF_WATER, DisplayUnitType.DUT_FEET_OF_WATER } },
            { UnitType.UT_PipeSize, new[] { DisplayUnitType.DUT_FRACTIONAL_INCHES, DisplayUnitType.DUT_DECIMAL_INCHES, DisplayUnitType.DUT_MILLIMETERS,
                DisplayUnitType.DUT_CENTIMETERS, DisplayUnitType.DUT_METERS, DisplayUnitType.DUT_DECIMAL_FEET } }
        };

        internal static bool IsValidDisplayUnit(UnitType unitType, DisplayUnitType dut)
        {
            return ValidUnits.TryGetValue(unitType, out var units) && units.Contains(dut);
        }

        /// <summary>
        /// The format options a new Units object has per unit type, metric and imperial.
        /// </summary>
        internal static readonly Dictionary<UnitType, ((DisplayUnitType Unit, UnitSymbolType Symbol, double Accuracy) Metric, (DisplayUnitType Unit, UnitSymbolType Symbol, double Accuracy) Imperial)> Defaults =
            new Dictionary<UnitType, ((DisplayUnitType, UnitSymbolType, double), (DisplayUnitType, UnitSymbolType, double))>
        {
            { UnitType.UT_Length, ((DisplayUnitType.DUT_MILLIMETERS, UnitSymbolType.UST_NONE, 1), (DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES, UnitSymbolType.UST_NONE, 1 / 3072.0)) },
            { UnitType.UT_Area, ((DisplayUnitType.DUT_SQUARE_METERS, UnitSymbolType.UST_M_SUP_2, 0.01), (DisplayUnitType.DUT_SQUARE_FEET, UnitSymbolType.UST_FT_SUP_2, 0.01)) },
            { UnitType.UT_Volume, ((DisplayUnitType.DUT_CUBIC_METERS, UnitSymbolType.UST_M_SUP_3, 0.01), (DisplayUnitType.DUT_CUBIC_FEET, UnitSymbolType.UST_FT_SUP_3, 0.01)) },
            { UnitType.UT_Angle, ((DisplayUnitType.DUT_DECIMAL_DEGREES, UnitSymbolType.UST_DEGREE_SYMBOL, 0.01), (DisplayUnitType.DUT_DECIMAL_DEGREES, UnitSymbolType.UST_DEGREE_SYMBOL, 0.01)) },
            { UnitType.UT_Number, ((DisplayUnitType.DUT_GENERAL, UnitSymbolType.UST_NONE, 0.01), (DisplayUnitType.DUT_GENERAL, UnitSymbolType.UST_NONE, 0.01)) },
            { UnitType.UT_Mass, ((DisplayUnitType.DUT_KILOGRAMS_MASS, UnitSymbolType.UST_KG_MASS, 0.01), (DisplayUnitType.DUT_KILOGRAMS_MASS, UnitSymbolType.UST_KG_MASS, 0.01)) },
            { UnitType.UT_HVAC_Velocity, ((DisplayUnitType.DUT_METERS_PER_SECOND, UnitSymbolType.UST_M_PER_S, 0.01), (DisplayUnitType.DUT_FEET_PER_MINUTE, UnitSymbolType.UST_FPM, 1)) },
            { UnitType.UT_HVAC_Airflow, ((DisplayUnitType.DUT_LITERS_PER_SECOND, UnitSymbolType.UST_L_PER_S, 0.1), (DisplayUnitType.DUT_CUBIC_FEET_PER_MINUTE, UnitSymbolType.UST_CFM, 1)) },
            { UnitType.UT_HVAC_DuctSize, ((DisplayUnitType.DUT_MILLIMETERS, UnitSymbolType.UST_MM, 1), (DisplayUnitType.DUT_FRACTIONAL_INCHES, UnitSymbolType.UST_NONE, 0.125)) },
            { UnitType.UT_Piping_Pressure, ((DisplayUnitType.DUT_KILOPASCALS, UnitSymbolType.UST_KPA, 0.01), (DisplayUnitType.DUT_POUNDS_FORCE_PER_SQUARE_INCH, UnitSymbolType.UST_PSI, 0.01)) },
            { UnitType.UT_PipeSize, ((DisplayUnitType.DUT_MILLIMETERS, UnitSymbolType.UST_MM, 1), (DisplayUnitType.DUT_FRACTIONAL_INCHES, UnitSymbolType.UST_NONE, 0.125)) }
        };

        /// <summary>
        /// Decimal places an accuracy step has: 0.01 gives 2, 1 gives 0.
        /// </summary>
        internal static int Decimals(double accuracy)
        {
            for (int n = 0; n < 12; n++)
            {
                double scaled = accuracy * Math.Pow(10, n);
                if (Math.Abs(scaled - Math.Round(scaled)) < 1e-9 * Math.Max(1, scaled))
                {
                    return n;
                }
            }
            return 12;
        }

        /// <summary>
        /// Inches rounded to the step as whole and fractional inches: 5' - 3 1/2" with feet, 3 1/2" without.
        /// </summary>
        internal static string FormatFractional(double inches, double stepInches, bool withFeet)
        {
            long denominator = stepInches >= 1 || stepInches <= 0 ? 1 : (long)Math.Round(1 / stepInches);
            long total = (long)Math.Round(Math.Abs(inches) * denominator, MidpointRounding.AwayFromZero);
            string sign = total == 0 || inches >= 0 ? "" : "-";
            long feet = withFeet ? total / (12 * denominator) : 0;
            long rest = total - feet * 12 * denominator;
            long whole = rest / denominator, numerator = rest % denominator, d = denominator;
            for (long g = Gcd(numerator, d); g > 1; g = Gcd(numerator, d))
            {
                numerator /= g;
                d /= g;
            }
            string inchText = numerator == 0 ? whole + "\"" : (whole == 0 && !withFeet ? "" : whole + " ") + numerator + "/" + d + "\"";
            return withFeet ? sign + feet + "' - " + inchText : sign + inchText;
        }

        private static long Gcd(long a, long b)
        {
            return b == 0 ? a : Gcd(b, a % b);
        }

        /// <summary>
        /// A decimal number, a fraction (1/2) or a whole number and a fraction (3 1/2).
        /// </summary>
        internal static bool TryParseNumber(string text, out double number)
        {
            number = 0;
            text = text.Trim();
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return true;
            }
            int sign = 1;
            if (text.StartsWith("-"))
            {
                sign = -1;
                text = text.Substring(1).Trim();
            }
            var parts = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            double whole = 0;
            if (parts.Length == 2 && !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out whole))
            {
                return false;
            }
            if (parts.Length < 1 || parts.Length > 2)
            {
                return false;
            }
            var fraction = parts[parts.Length - 1].Split('/');
            if (fraction.Length != 2
                || !double.TryParse(fraction[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double n)
                || !double.TryParse(fraction[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double dd) || dd == 0)
            {
                return false;
            }
            number = sign * (whole + n / dd);
            return true;
        }

        /// <summary>
        /// Feet and inches text (5' - 3 1/2", 5', 3 1/2", -2' 6") as feet.
        /// </summary>
        internal static bool TryParseFeetInches(string text, out double feet)
        {
            feet = 0;
            text = text.Trim();
            int sign = 1;
            if (text.StartsWith("-"))
            {
                sign = -1;
                text = text.Substring(1).Trim();
            }
            double wholeFeet = 0;
            int mark = text.IndexOf('\'');
            if (mark >= 0)
            {
                if (!double.TryParse(text.Substring(0, mark).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out wholeFeet))
                {
                    return false;
                }
                text = text.Substring(mark + 1).Trim().TrimStart('-').Trim();
            }
            double inches = 0;
            if (text.Length > 0)
            {
                if (!text.EndsWith("\"") || !TryParseNumber(text.Substring(0, text.Length - 1), out inches) || inches < 0)
                {
                    return false;
                }
            }
            feet = sign * (wholeFeet + inches / 12.0);
            return true;
        }
    }
}
