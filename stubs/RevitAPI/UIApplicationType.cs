// Stand-in for Revit's UI application (Autodesk.Revit.UI.UIApplication): the type the add-in's
// executor hands out (DrataRo.Common IExecutor.UiApp). Its members are declared in the files of the
// areas that call them (partial class).
namespace Autodesk.Revit.UI
{
    /// <summary>
    /// The running Revit session's user interface.
    /// </summary>
    public partial class UIApplication
    {
    }
}
