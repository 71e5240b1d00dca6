using System.Windows.Controls;

namespace DrataRo.SmartBrowser.UI.Views.OptionsView.LibraryRepository
{
    /// <summary>
    /// Local library panel of the options screen: folder and library choice, connect, backup, delete, description and library type (data context: OptionsMainViewModel).
    /// </summary>
    public partial class StorageLocationView : UserControl
    {
        /// <summary>
        /// The panel binds to the data context it inherits from its window.
        /// </summary>
        public StorageLocationView()
        {
            InitializeComponent();
        }
    }
}
