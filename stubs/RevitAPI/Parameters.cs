// Stand-in for Revit's parameters (Autodesk.Revit.DB.Parameter, FamilyParameter, Definition; Revit API
// up to 2021): an element's parameter holds its definition and stored value, and shows values in the
// display unit its document uses for the definition's unit type, as in a project. Parameters are made
// with the stand-in's public constructors (Revit makes them with the element or the family).
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// The name and data type of a parameter.
    /// </summary>
    public partial class Definition
    {
        public Definition()
        {
        }

        public string Name { get; set; }

        public ParameterType ParameterType { get; set; }

        public UnitType UnitType { get; set; } = UnitType.UT_Undefined;
    }

    /// <summary>
    /// A parameter of an element.
    /// </summary>
    public partial class Parameter
    {
        private double _double;

        public Parameter(Element element, Definition definition, StorageType storageType)
        {
            Element = element;
            Definition = definition;
            StorageType = storageType;
        }

        public Element Element { get; }

        public Definition Definition { get; }

        public StorageType StorageType { get; }

        /// <summary>
        /// False until a value is set.
        /// </summary>
        public bool HasValue { get; private set; }

        /// <summary>
        /// The value in internal units; 0 for a parameter that does not store a double.
        /// </summary>
        public double AsDouble()
        {
            return StorageType == StorageType.Double ? _double : 0;
        }

        /// <summary>
        /// Sets a value in internal units; false for a parameter that does not store a double.
        /// </summary>
        public bool Set(double value)
        {
            if (StorageType != StorageType.Double)
            {
                return false;
            }
            var (oldValue, oldHasValue) = (_double, HasValue);
            _double = value;
            HasValue = true;
            Element.Document.AddUndo(() => (_double, HasValue) = (oldValue, oldHasValue));
            return true;
        }

        /// <summary>
        /// The document's display unit for the definition's unit type; DUT_UNDEFINED when it has none.
        /// </summary>
        public DisplayUnitType DisplayUnitType => ParameterUnits.DisplayUnitOf(Element.Document, Definition);
    }

    /// <summary>
    /// A parameter of a family, as the family document's FamilyManager holds it.
    /// </summary>
    public partial class FamilyParameter
    {
        private readonly Document _familyDocument;

        public FamilyParameter(Document familyDocument, Definition definition)
        {
            _familyDocument = familyDocument;
            Definition = definition;
        }

        public Definition Definition { get; }

        /// <summary>
        /// The family document's display unit for the definition's unit type; DUT_UNDEFINED when it has none.
        /// </summary>
        public DisplayUnitType DisplayUnitType => ParameterUnits.DisplayUnitOf(_familyDocument, Definition);
    }

    internal static class ParameterUnits
    {
        internal static DisplayUnitType DisplayUnitOf(Document document, Definition definition)
        {
            return UnitUtils.IsValidUnitType(definition.UnitType)
                ? document.GetUnits().GetFormatOptions(definition.UnitType).DisplayUnits
                : DisplayUnitType.DUT_UNDEFINED;
        }
    }
}
