using System.Windows.Controls;

namespace DrataRo.SmartBrowser.UI.Views.OptionsView.CompanyLibraryRepository
{
    /// <summary>
    /// Company library list: folder and library choice, add an existing library, remove it, show its description and close (data context: CompanyLibraryRepositoryViewModel).
    /// </summary>
    public partial class CompanyStorageLocationView : UserControl
    {
        /// <summary>
        /// The panel binds to the data context it inherits from its window.
        /// </summary>
        public CompanyStorageLocationView()
        {
            InitializeComponent();
        }
    }
}
