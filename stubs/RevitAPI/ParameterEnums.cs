// Stand-in for Revit's parameter enumerations (Autodesk.Revit.DB.BuiltInParameter, StorageType,
// ParameterType). Members keep Revit's numbers where the code casts or compares raw values. Enums
// cannot be partial: add the members your area calls here.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Revit's built-in parameter ids. INVALID (-1) marks a parameter that is not built in.
    /// </summary>
    public enum BuiltInParameter
    {
        INVALID = -1
    }

    /// <summary>
    /// How a parameter stores its value.
    /// </summary>
    public enum StorageType
    {
        None = 0,
        Integer = 1,
        Double = 2,
        String = 3,
        ElementId = 4
    }

    /// <summary>
    /// The data type of a parameter (Revit API up to 2022).
    /// </summary>
    public enum ParameterType
    {
        Invalid = 0,
        Text = 1,
        Integer = 2,
        Number = 3,
        Length = 4,
        Area = 5,
        Volume = 6,
        Angle = 7,
        URL = 8,
        Material = 9,
        YesNo = 10
    }
}
