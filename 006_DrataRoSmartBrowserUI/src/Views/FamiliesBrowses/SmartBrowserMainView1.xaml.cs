/*
 * WPF control that Revit hosts as a dockable pane. Its view model comes from the injected provider
 * only on the first Loaded event, after which the handler detaches, so later loads keep the same
 * DataContext. The constructor swallows any exception raised during setup. SetupDockablePane hands
 * this control to Revit docked at the top with a 600 by 600 size.
 */
using DrataRo.Revit.WPFStyles.Base;
using DrataRo.SmartBrowser.UI.ViewModels.Browser;
using DrataRo.Common.ValueProviders.Interfaces;
using Autodesk.Revit.UI;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DrataRo.SmartBrowser.UI.Views.FamiliesBrowses
{
    public partial class SmartBrowserMainView1 : UserControl, IDockablePaneProvider
    {
        private IProvider<SmartBrowserMainViewModel> _mainViewModelProvider;

        public SmartBrowserMainView1(IProvider<SmartBrowserMainViewModel> mainViewModelProvider)
        {
            try
            {
                _mainViewModelProvider = mainViewModelProvider;

                InitializeComponent();
                Loaded += MainView_Loaded;
            }
            catch (Exception )
            {
            }
        }

        private void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = _mainViewModelProvider.Provide();

            ((SmartBrowserMainViewModel)DataContext).ViewLoaded();

            Loaded -= MainView_Loaded;
        }

        public void SetupDockablePane(DockablePaneProviderData data)
        {
            data.FrameworkElement = this;
            data.InitialState = new DockablePaneState();
            data.InitialState.DockPosition = DockPosition.Top;
            data.FrameworkElement.Width = 600;
            data.FrameworkElement.Height = 600;
        }

        
    }
}
