/*
 * Offers this view to Revit as a dockable pane and sets up its data context lazily. The injected
 * provider is called on the first Loaded event, its result becomes the DataContext and ViewLoaded
 * is invoked, after which the handler unsubscribes so later loads keep the same model.
 */
using System.Windows;
using Autodesk.Revit.UI;
using DrataRo.Common.ValueProviders.Interfaces;
using DrataRo.SmartBrowser.UI.ViewModels.Browser;

namespace DrataRo.SmartBrowser.UI.Views.FamiliesBrowses
{
    public partial class SmartBrowserMainView4 : IDockablePaneProvider
    {
        #region Private fields
        private IProvider<SmartBrowserMainViewModel> _mainViewModelProvider;
        #endregion

        #region Constructors
        public SmartBrowserMainView4(IProvider<SmartBrowserMainViewModel> mainViewModelProvider)
        {
            try
            {
                _mainViewModelProvider = mainViewModelProvider;
                InitializeComponent();
                Loaded += MainView_Loaded;

            }
            catch
            {
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// The cast after Provide requires the provider to return a SmartBrowserMainViewModel.
        /// </summary>
        private void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = _mainViewModelProvider.Provide();
            ((SmartBrowserMainViewModel)this.DataContext).ViewLoaded();
            Loaded -= MainView_Loaded;
        }
        #endregion

        #region Public methods
        #region IDockablePaneProvider`s
        /// <summary>
        /// The initial pane is 600 by 420 and docked at the bottom.
        /// </summary>
        public void SetupDockablePane(DockablePaneProviderData data)
        {
            data.FrameworkElement = this;
            data.FrameworkElement.Width = 600;
            data.FrameworkElement.Height = 420;
            data.InitialState.DockPosition = DockPosition.Bottom;
            // Left 100, top 100, right 700, bottom 520: a floating size of 600 by 420.
            var r = new Autodesk.Revit.DB.Rectangle(100, 100, 700, 520);
            data.InitialState.SetFloatingRectangle(r);
        }
        #endregion
        #endregion
    }
}
