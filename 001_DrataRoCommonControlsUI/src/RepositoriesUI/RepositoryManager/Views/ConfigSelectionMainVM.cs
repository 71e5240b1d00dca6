/*
 * Backs a selection dialog with a list of choices of type T and the currently chosen item. The OK
 * and close commands both end the dialog through the view passed in at construction: OK sets its
 * dialog result to true, close sets it to false. The view must already be shown as a dialog when a
 * command runs, because the result is written straight onto it.
 */
using DrataRo.Revit.WPFStyles.Base;
using Ac.Mui;
using System.Collections.Generic;

namespace DrataRo.CommonControls.UI.RepositoriesUI.RepositoryManager.Views
{
    public class ConfigSelectionMainVM<T>
    {
        ConfigSelectionMainView _view;
        public ConfigSelectionMainVM(ConfigSelectionMainView view)
        {
            _view = view;
            OkCommand = new RelayCommandWithRS(ExecuteOkCommand);
            CloseCommand = new RelayCommandWithRS(ExecuteCloseCommand);

        }

        //List of all available configurations
        public IEnumerable<T> AvailableConfigurations { get; set; }

        //Selected configuration, default value passed as input into Dialog
        public T CurrentConfig { get; set; }

        public RelayCommandWithRS OkCommand { get; private set; }
        public RelayCommandWithRS CloseCommand { get; private set; }

        private void ExecuteOkCommand(object obj)
        {
            CloseView(true);
        }

        private void ExecuteCloseCommand(object obj)
        {
            CloseView(false);
        }

        /// <summary>
        /// The value written to DialogResult here is what the caller's ShowDialog returns.
        /// </summary>
        private void CloseView(bool result)
        {
            _view.DialogResult = result;
            _view.Close();
        }
    }
}
