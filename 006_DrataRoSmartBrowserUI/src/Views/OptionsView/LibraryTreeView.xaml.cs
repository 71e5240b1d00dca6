using System.Windows;
using System.Windows.Controls;
using DrataRo.SmartBrowser.Models.BrowserSettings;
using DrataRo.SmartBrowser.UI.ViewModels.OptionsViewModel;

namespace DrataRo.SmartBrowser.UI.Views.OptionsView
{
    /// <summary>
    /// The options library tree (data context: LibraryTreeViewModel): Local and Cloud nodes with
    /// their libraries; choosing a library makes it the active one.
    /// </summary>
    public partial class LibraryTreeView : UserControl
    {
        /// <summary>
        /// The tree binds to the data context its panel gives it.
        /// </summary>
        public LibraryTreeView()
        {
            InitializeComponent();
        }

        private void TreeViewLibraries_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Only library rows are chosen; the Local and Cloud nodes only group them.
            if (e.NewValue is LibraryLocation library)
            {
                (DataContext as LibraryTreeViewModel)?.SetActiveLibraryLocation(library);
            }
        }
    }
}
