using System;
using System.Runtime.CompilerServices;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using DrataRo.Common.Excecutors.AppDomainBasedStatic;
using DrataRo.SmartBrowser.BusinessLogic.SmartBrowserViewProviders;
using DrataRo.SmartBrowser.Common.Constants;
using DrataRo.SmartBrowser.Models;
using DrataRo.SmartBrowser.UI.Views.FamiliesBrowses;
using DrataRo.Utilities.AppDomainUtils;
using Prism.Events;

namespace DrataRo.Revit.SmartBrowserDock
{
    /// <summary>
    /// The add-in's start, which Revit calls: sets the session values, builds the browser's
    /// shared parts (one event aggregator, the executor, the view-model provider), registers the
    /// browser pane and adds the ribbon button that shows it.
    /// </summary>
    public class SmartBrowserDockApplication : IExternalApplication
    {
        /// <summary>
        /// The browser pane's id; fixed, so Revit keeps the pane's place between sessions.
        /// </summary>
        public static readonly DockablePaneId PaneId = new DockablePaneId(new Guid("6F1C2E4A-8B3D-4C57-9E21-7A0D5B8C3F16"));

        /// <summary>
        /// The browser's name: the pane's title and the title of its messages.
        /// </summary>
        public const string DisplayName = "Smart Browser";

        /// <summary>
        /// Sets everything going; a failure is shown to the user and reported as Failed. The
        /// executor gets Revit's UI application once Revit has started, before the pane can load.
        /// </summary>
        public Result OnStartup(UIControlledApplication application)
        {
            try
            {
                // Help pages are served beside the library cloud web service.
                ConfigAppDomain.InitAppDomain("en", "Tools 4 Revit", "SmartBrowser", GlobalConstants.SBApiUrl + "/help", DisplayName);

                var eventAggregator = new EventAggregator();
                var executor = new ExternalEventExecutor();
                TaskExecutor.SetExecutor(executor);
                application.ControlledApplication.ApplicationInitialized += (sender, e) => executor.UiApp = new UIApplication(sender as Application);

                var provider = new SmartBrowserMainViewModelProvider(Core.SmartBrowserVersion, executor, eventAggregator);

                RibbonPanel panel = application.GetRibbonPanels().Find(p => p.Name == ConfigAppDomain.GetPanelNameBySmartDock())
                                    ?? application.CreateRibbonPanel(ConfigAppDomain.GetPanelNameBySmartDock());
                panel.AddItem(new PushButtonData("DrataRoSmartBrowser", DisplayName, typeof(ShowSmartBrowserCommand).Assembly.Location, typeof(ShowSmartBrowserCommand).FullName));

                RegisterPane(application, provider);
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                TaskDialog.Show(DisplayName, ex.Message);
                return Result.Failed;
            }
        }

        /// <summary>
        /// Nothing to release.
        /// </summary>
        public Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }

        /// <summary>
        /// The pane is the browser's WPF view; kept out of OnStartup, so that the steps before it
        /// are done even where its view cannot be created.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RegisterPane(UIControlledApplication application, SmartBrowserMainViewModelProvider provider)
        {
            application.RegisterDockablePane(PaneId, DisplayName, new SmartBrowserMainView(provider));
        }
    }
}
