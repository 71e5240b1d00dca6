using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace DrataRo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels
{
    /// <summary>
    /// View model of the configuration picker (ConfigSelectionMainView).
    /// </summary>
    public interface IConfigurationSelectionViewModel<T>
    {
        /// <summary>
        /// Raised with the dialog result the picker should close with.
        /// </summary>
        event Action<bool> Close;

        /// <summary>
        /// The configurations to pick from.
        /// </summary>
        IEnumerable<T> AvailableConfigurations { get; }

        /// <summary>
        /// The picked configuration.
        /// </summary>
        T CurrentConfig { get; set; }

        /// <summary>
        /// Confirms the pick.
        /// </summary>
        ICommand OkCommand { get; }

        /// <summary>
        /// Closes without a pick.
        /// </summary>
        ICommand CloseCommand { get; }

        /// <summary>
        /// Called once when the picker has loaded.
        /// </summary>
        void ViewLoaded();

        /// <summary>
        /// False keeps the picker open.
        /// </summary>
        bool CanClose(object parameter);

        /// <summary>
        /// Asks the picker to close with the result.
        /// </summary>
        void CloseView(bool result);
    }
}
