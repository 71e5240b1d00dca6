/*
 * Hosts the tree-organizer view model as a dialog window. The constructor binds the view model and
 * subscribes to its Close event, and Loaded forwards a single ViewLoaded call. Whether the view
 * model asks to close or the window closes by itself, the Close subscription is removed, so the
 * view model no longer holds a delegate to this window.
 */
using System.Windows;
using DrataRo.SmartBrowser.UI.ViewModels.Browser.BrowserTreeOrganizer;
using DrataRo.Wpf.UI.Base;

namespace DrataRo.SmartBrowser.UI.Views.FamiliesBrowses
{
    public partial class BrowserTreeOrganizerWindow : Window
    {
        public BrowserTreeOrganizerWindow(BrowserTreeOrganizerViewModel viewModel)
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
        }

        private void CloseView(bool b)
        {
            // The view model's bool becomes the dialog result. The Closed handler is detached
            // before Close because this path has already unsubscribed.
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
