/*
 * Shows a file-information view model in a window and keeps their lifetimes linked. The
 * constructor binds the view model and subscribes to load, closing and the view model's Close
 * event. A window close asks the view model first, while a view-model close detaches handlers so
 * neither path re-enters the other.
 */
using System;
using System.Windows;
using System.ComponentModel;

using DrataRo.SmartBrowser.UI.ViewModels.LibraryInformation;
using DrataRo.Wpf.UI.Base;

namespace DrataRo.SmartBrowser.UI.Views.LibraryInformation
{
    /// <summary>
    /// Interaction logic for FileInformationView.xaml
    /// </summary>
    public partial class FileInformationView : Window
    {
        #region constructors
        public FileInformationView(FileInformationViewModel viewModel)
        {
            // Exceptions thrown while building the view or attaching handlers are caught and
            // ignored.
            try
            {
                InitializeComponent();

                DataContext = viewModel;

                Loaded               += View_Loaded;
                Closing              += ViewClosing;
                viewModel.Close      += CloseView;
            }
            catch (Exception)
            {}
        }
        #endregion constructors

        #region event handlers
        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as ViewModelBase)?.ViewLoaded();
            // Unsubscribing makes ViewLoaded run only for the first Loaded event.
            Loaded -= View_Loaded;
        }

        private void CloseView(bool b)
        {
            DialogResult = b;
            if (DataContext is ViewModelBase vm)
            {
                vm.Close -= CloseView;
            }
            // Detaching ViewClosing first keeps a close the view model already requested from
            // being checked again with CanClose.
            Closing -= ViewClosing;
            Close();
        }

        private void ViewClosing(object sender, CancelEventArgs e)
        {
            if (DataContext is ViewModelBase vm)
            {
                // CanClose receives null; a false answer cancels the close and leaves both
                // subscriptions in place.
                if (!vm.CanClose(null))
                {
                    e.Cancel = true;
                    return;
                }
                // Removing the handler first stops the view model's CloseView(true) from calling
                // back into this window's CloseView.
                vm.Close -= CloseView;
                vm.CloseView(true);
            }
        }
        #endregion event handlers
    }
}
