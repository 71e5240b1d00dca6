/*
 * Shows the family search view model in a window positioned at the mouse once it loads. The view
 * model's Close event closes the window, and closing detaches that handler again. Any exception in
 * the constructor is caught, so the steps after the failing one are skipped.
 */
using System;
using System.Windows;
using DrataRo.Common.UI;
using DrataRo.SmartBrowser.UI.ViewModels.Browser;

namespace DrataRo.SmartBrowser.UI.Views.FamiliesBrowses
{
    /// <summary>
    /// Interaction logic for FamilySearchMainView.xaml
    /// </summary>
    public partial class FamilySearchMainView : Window
    {
        public FamilySearchMainView(FamilySearchViewModel viewModel)
        {
            try
            {
                InitializeComponent();

            if (viewModel != null)
                {
                    DataContext = viewModel;
                    viewModel.Close += CloseView;
                }

            Loaded += ViewLoaded;

            Closed += ViewClosed;
            }
            catch (Exception) { }
        }

        #region Events

        private void ViewLoaded(object sender, RoutedEventArgs e)
        {
            WindowStateSettingsHelper.SetFormLocationByMouse(this);
            Loaded -= ViewLoaded;
        }

        private void CloseView(bool closed)
        {
            // The bool is ignored and no DialogResult is set. Closing then raises Closed, and
            // ViewClosed removes this handler.
            Close();
        }

        private void ViewClosed(object sender, System.EventArgs e)
        {
            try
            {
            ((FamilySearchViewModel)DataContext).Close -= CloseView;
            }
            catch { }
        }

        #endregion Events
    }
}
