/*
 * Hosts the full options view model in a window that closes when the view model raises Close with
 * a result. A null view model leaves the window unbound and unsubscribed. On load the window stops
 * sizing to its content and tells the view model once. Whichever way the window closes, CloseView
 * or the Closed handler drops the view-model subscription.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel;
using DrataRo.Wpf.UI.Base;

namespace DrataRo.SmartBrowser.UI.Views.OptionsView
{
    /// <summary>
    /// Interaction logic for FullOptionsMainView.xaml
    /// </summary>
    public partial class FullOptionsMainView : Window
    {
        #region constructor
        public FullOptionsMainView(FullOptionsMainViewModel viewModel)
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

        #endregion constructor

        #region event handlers
        private void OptionsMainView_Loaded(object sender, RoutedEventArgs e)
        {
            // Switching to manual sizing after load keeps the size the first layout produced and
            // lets later content changes leave the window size alone.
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

            // The subscription is already gone here, so Closed would have nothing left to undo.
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
