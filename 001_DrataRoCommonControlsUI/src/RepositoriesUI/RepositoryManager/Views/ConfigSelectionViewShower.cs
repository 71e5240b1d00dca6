/*
 * Shows a modal configuration-selection window bound to a view model and converts its outcome into
 * a ViewModelResult. Before ShowDialog blocks, handlers are attached to the window's Loaded and
 * Closing events and to the view model's Close event. The window is kept in a field, so an
 * instance drives one dialog at a time.
 */
using DrataRo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using DrataRo.Revit.WPFStyles.Base;
using System.ComponentModel;
using System.Windows;

namespace DrataRo.CommonControls.UI.RepositoriesUI.RepositoryManager.Views
{ 
    public class ConfigSelectionViewShower<T>
    {
        ConfigSelectionMainView _view;

        public ViewModelResult ShowConfigSelection(IConfigurationSelectionViewModel<T> viewModel, string title) 
        {
            _view = new ConfigSelectionMainView();

            if (!string.IsNullOrWhiteSpace(title))
            {
                _view.Title = title;
            }
            else
            {
                _view.Title = Ac.Mui.Localization.GetString("labelSelectConfiguration");
            }

            _view.Closing += ViewClosing;
            _view.Loaded += MainView_Loaded;

            viewModel.Close += CloseView;

            _view.DataContext = viewModel;
            bool result = _view.ShowDialog().GetValueOrDefault();

            ViewModelResult vmResult = ViewModelResult.Cancel;
            if (result) 
            {
                // A false or null dialog result yields Cancel. On true, a view model derived from
                // ViewModelBase supplies its own VmResult, and any other view model counts as Ok.
                vmResult = _view.DataContext is ViewModelBase vmb ? vmb.VmResult : ViewModelResult.Ok;
            }
            return vmResult;
        }

        private void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            ((IConfigurationSelectionViewModel<T>)_view.DataContext).ViewLoaded();
            // Detaching after the first Loaded means ViewLoaded runs only once per window.
            _view.Loaded -= MainView_Loaded;
        }

        /// <summary>
        /// Runs on every close, including the window's own close button, so the view model can veto
        /// it through CanClose(null).
        /// </summary>
        private void ViewClosing(object sender, CancelEventArgs e)
        {
            var viewmodel = ((IConfigurationSelectionViewModel<T>)_view.DataContext);
            if (!viewmodel.CanClose(null)) 
            {
                e.Cancel = true;
                return;
            }

            viewmodel.Close -= CloseView;
            viewmodel.CloseView(true);
        }

        /// <summary>
        /// Handles a close requested by the view model: it sets the result that ShowDialog returns,
        /// then detaches before closing.
        /// </summary>
        private void CloseView(bool b)
        {
            _view.DialogResult = b;
            ((IConfigurationSelectionViewModel<T>)_view.DataContext).Close -= CloseView;
            _view.Close();
        }
    }
}
