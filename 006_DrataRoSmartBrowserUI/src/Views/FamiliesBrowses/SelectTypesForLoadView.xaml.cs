/*
 * Hosts the type-selection view model as a dialog. It binds the view model and subscribes to its
 * Close event, calls ViewLoaded once, then moves the window to the mouse. The Close subscription
 * is removed whether the view model requests closing or the window closes by itself.
 */
using System.Windows;
using DrataRo.Common.UI;
using DrataRo.SmartBrowser.UI.ViewModels.Browser.BrowserTreeOrganizer;
using DrataRo.Wpf.UI.Base;

namespace DrataRo.SmartBrowser.UI.Views.FamiliesBrowses
{
    public partial class SelectTypesForLoadView : Window
    {
        public SelectTypesForLoadView(SelectTypesForLoadViewModel viewModel)
        {
            InitializeComponent();

            if (viewModel != null)
            {
                DataContext = viewModel;
                viewModel.Close += CloseView;
            }

            Loaded += OptionsMainView_Loaded;

            Closed += OptionsMainView_Closed;
        }

        #region Events

        private void OptionsMainView_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as ViewModelBase)?.ViewLoaded();
            Loaded -= OptionsMainView_Loaded;

            // Positioning runs after ViewLoaded and after the Loaded handler is detached, so it
            // happens once per window.
            WindowStateSettingsHelper.SetFormLocationByMouse(this);
        }

        private void CloseView(bool b)
        {
            // The view model's bool becomes the dialog result. The Closed handler is detached
            // first because this path has already unsubscribed.
            DialogResult = b;
            if (DataContext is ViewModelBase vm) vm.Close -= CloseView;
            Closed -= OptionsMainView_Closed;
            Close();
        }

        private void OptionsMainView_Closed(object sender, System.EventArgs e)
        {
            if (DataContext is ViewModelBase vm)
            {
                vm.Close -= CloseView;
            }
        }

        #endregion Events
    }
}
