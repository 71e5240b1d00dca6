/*
 * Hosts an options view model in a window that the view model can close with a dialog result. The
 * constructor binds the view model, when one is given, and subscribes to its Close event. Loading
 * switches to manual sizing and notifies the view model once. The subscription is removed by
 * CloseView when the view model closes the window, and by the Closed handler otherwise.
 */
using System;
using System.Windows;

using DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel;
using DrataRo.Wpf.UI.Base;

namespace DrataRo.SmartBrowser.UI.Views.OptionsView
{
    /// <summary>
    /// Interaction logic for BrowserOptionsMainViewNew.xaml
    /// </summary>
    public partial class BrowserOptionsMainViewNew : Window
    {
        #region constructor
        public BrowserOptionsMainViewNew(OptionsMainViewModel viewModel)
        {
            InitializeComponent();

            // With a null view model there is no data context, and CloseView is never wired.
            if (viewModel != null)
            {
                DataContext = viewModel;

                viewModel.Close += CloseView;
            }

            Loaded += OptionsMainView_Loaded;
            Closed += OptionsMainView_Closed;
        }

        #endregion constructor

        #region event handlers
        private void OptionsMainView_Loaded(object sender, RoutedEventArgs e)
        {
            // Turning SizeToContent off after load keeps the size from the first layout and stops
            // later content changes from resizing the window.
            SizeToContent = SizeToContent.Manual;

            (DataContext as ViewModelBase)?.ViewLoaded();

            Loaded -= OptionsMainView_Loaded;
        }

        private void CloseView(bool b)
        {
            DialogResult = b;

            if (DataContext is ViewModelBase vm)
            {
                vm.Close -= CloseView;
            }

            // CloseView has already removed the view-model subscription, so the Closed handler is
            // not needed on this path.
            Closed -= OptionsMainView_Closed;

            Close();
        }

        private void OptionsMainView_Closed(object sender, EventArgs e)
        {
            if (DataContext is ViewModelBase vm)
            {
                vm.Close -= CloseView;
            }
        }
        #endregion event handlers
    }
}
