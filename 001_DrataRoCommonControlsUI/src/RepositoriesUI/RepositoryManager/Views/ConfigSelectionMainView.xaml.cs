using System.Windows;

namespace DrataRo.CommonControls.UI.RepositoriesUI.RepositoryManager.Views
{
    /// <summary>
    /// The configuration picker: a list of configurations with OK and Close. The caller sets the
    /// title and the view model (ConfigSelectionViewShower).
    /// </summary>
    public partial class ConfigSelectionMainView : Window
    {
        /// <summary>
        /// An empty picker.
        /// </summary>
        public ConfigSelectionMainView()
        {
            InitializeComponent();
        }
    }
}
