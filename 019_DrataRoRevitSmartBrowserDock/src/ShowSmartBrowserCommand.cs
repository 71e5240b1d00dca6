using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace DrataRo.Revit.SmartBrowserDock
{
    /// <summary>
    /// The ribbon button's command: shows the browser pane, which starts hidden.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class ShowSmartBrowserCommand : IExternalCommand
    {
        /// <summary>
        /// Shows the pane; when it cannot, Revit shows the reason.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            try
            {
                commandData.Application.GetDockablePane(SmartBrowserDockApplication.PaneId).Show();
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return Result.Failed;
            }
        }
    }
}
