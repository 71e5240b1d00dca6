// Example: Revit's part for the browser add-in (019) on the RevitAPI stand-in. Revit starts the
// add-in (OnStartup), finishes starting (ApplicationInitialized) and the user presses the add-in's
// ribbon button, whose command shows the browser pane; Revit closes (OnShutdown). Each step is
// printed with what it left behind: the ribbon buttons, the registered pane, the command's result.
using System;
using Autodesk.Revit.UI;
using DrataRo.Revit.SmartBrowserDock;

namespace RevitHost
{
    internal static class Program
    {
        [STAThread]
        private static int Main()
        {
            var application = new UIControlledApplication();
            var addIn = new SmartBrowserDockApplication();
            Console.WriteLine("OnStartup: " + addIn.OnStartup(application));
            UIApplication uiApplication = application.RaiseApplicationInitialized();
            Console.WriteLine("ApplicationInitialized raised");

            try
            {
                Console.WriteLine("Pane registered: " + uiApplication.GetDockablePane(SmartBrowserDockApplication.PaneId).GetTitle());
            }
            catch (ArgumentException ex)
            {
                Console.WriteLine("Pane not registered: " + ex.Message);
            }

            foreach (RibbonPanel panel in application.GetRibbonPanels())
            {
                foreach (RibbonItem item in panel.GetItems())
                {
                    Console.WriteLine("Ribbon button '" + item.ItemText + "' on panel '" + panel.Name + "'");
                    if (item is PushButton button)
                    {
                        string message = "";
                        Result result = button.Press(uiApplication, ref message);
                        Console.WriteLine("Pressed: " + result + (string.IsNullOrEmpty(message) ? "" : " (" + message + ")"));
                    }
                }
            }

            Console.WriteLine("OnShutdown: " + addIn.OnShutdown(application));
            return 0;
        }
    }
}
