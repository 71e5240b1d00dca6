/*
 * Code-behind for the dialog that edits the configured paths. It binds to a
 * ConfigurePathsViewModel and tells it once when the window has loaded. Close requests from the
 * view model are turned into a DialogResult, and the window is kept open while the view model's
 * CanClose refuses. It also forwards binding validation errors and persists window placement to an
 * XML settings file.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using DrataRo.CommonControls.UI.RepositoriesUI.RepositoryPath.ModelView;
using DrataRo.Common.UI;
using DrataRo.Revit.WPFStyles.Base;

namespace DrataRo.CommonControls.UI.RepositoriesUI.RepositoryPath.View
{
    /// <summary>
    /// Interaction logic for ConfigurePathsView.xaml
    /// </summary>
    public partial class ConfigurePathsView : Window
    {
        /// <summary>
        /// Help target used unless the constructor receives a non-blank helpUrl.
        /// </summary>
        public string HelpURl = "http://www.vendor.example/tools4revit/";
        public ConfigurePathsView(ConfigurePathsViewModel viewModel, string helpUrl)
        {
            // DataContext is set before InitializeComponent so bindings resolve against the view
            // model as soon as the XAML is loaded.
            this.DataContext = viewModel;

            if (!string.IsNullOrWhiteSpace(helpUrl))
                this.HelpURl = helpUrl;


            this.Closing += ViewClosing;
            Loaded += OptionsMainView_Loaded;
            viewModel.Close += CloseView;
            InitializeComponent();
            // Called after InitializeComponent because it acts on the constructed window.
            WindowStateSettingsHelper.SetWindowStatePersister("ConfigurePathsWindowSettings.xml", this);
            WindowHelpCommand.SetWindowHelpCommand(this, HelpURl);
        }

        /// <summary>
        /// Unsubscribes itself so ViewLoaded runs only once, even though WPF can raise Loaded again
        /// when a window is re-hosted.
        /// </summary>
        void OptionsMainView_Loaded(object sender, RoutedEventArgs e)
        {
            ((ConfigurePathsViewModel)this.DataContext).ViewLoaded();
            this.Loaded -= OptionsMainView_Loaded;
        }

        /// <summary>
        /// When CanClose refuses, the close is cancelled. Otherwise the Close handler is detached
        /// before CloseView(true), so that a Close event raised during that call does not re-enter
        /// CloseView on a window that is already closing.
        /// </summary>
        private void ViewClosing(object sender, CancelEventArgs e)
        {
            ViewModelBaseWithUIValidation dataContext = (ViewModelBaseWithUIValidation)this.DataContext;
            if (!dataContext.CanClose(null))
            {
                e.Cancel = true;
                return;
            }

            dataContext.Close -= CloseView;
            dataContext.CloseView(true);
        }

        /// <summary>
        /// Passes the validation errors of the path boxes to the view model, which keeps Save
        /// disabled while any stands.
        /// </summary>
        private void ViewValidationError(object sender, System.Windows.Controls.ValidationErrorEventArgs e)
        {
            ((ViewModelBaseWithUIValidation)this.DataContext).UIValidationErrorChanged(e.Error, e.Action == System.Windows.Controls.ValidationErrorEventAction.Added);
        }

        /// <summary>
        /// Setting DialogResult is valid only when the window was opened with ShowDialog. The
        /// handler is detached before Close, which still runs ViewClosing and its CanClose check.
        /// </summary>
        private void CloseView(Boolean b)
        {
            this.DialogResult = b;
            ((ConfigurePathsViewModel)this.DataContext).Close -= CloseView;
            this.Close();
        }
    }
}
