// Stand-in for Revit's discipline namespaces (Autodesk.Revit.DB.Analysis, .Electrical, .Plumbing,
// .ExtensibleStorage, .Structure, .Visual). The suite imports them but uses nothing in them; a
// namespace exists only through a type in it, so each holds one.
namespace Autodesk.Revit.DB.Analysis
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.Revit.DB.Electrical
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.Revit.DB.Plumbing
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.Revit.DB.Structure
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.Revit.DB.Visual
{
    internal static class NamespaceMarker
    {
    }
}
