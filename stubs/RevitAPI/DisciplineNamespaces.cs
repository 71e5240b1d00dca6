// Stand-in for Revit's discipline namespaces (Autodesk.Revit.DB.Analysis, .Electrical, .Plumbing,
// .ExtensibleStorage, .Structure, .Visual). The suite imports them but calls nothing in them; each
// holds one empty partial class of Revit's so that the namespace exists. Add members beside them.
namespace Autodesk.Revit.DB.Analysis
{
    /// <summary>
    /// Revit's manager of analysis results shown in a view.
    /// </summary>
    public partial class SpatialFieldManager
    {
    }
}

namespace Autodesk.Revit.DB.Electrical
{
    /// <summary>
    /// Revit's electrical circuit.
    /// </summary>
    public partial class ElectricalSystem
    {
    }
}

namespace Autodesk.Revit.DB.Plumbing
{
    /// <summary>
    /// Revit's piping system.
    /// </summary>
    public partial class PipingSystem
    {
    }
}

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    /// <summary>
    /// Revit's definition of extensible storage data.
    /// </summary>
    public partial class Schema
    {
    }
}

namespace Autodesk.Revit.DB.Structure
{
    /// <summary>
    /// Revit's reinforcement bar.
    /// </summary>
    public partial class Rebar
    {
    }
}

namespace Autodesk.Revit.DB.Visual
{
    /// <summary>
    /// Revit's rendering appearance asset.
    /// </summary>
    public partial class Asset
    {
    }
}
