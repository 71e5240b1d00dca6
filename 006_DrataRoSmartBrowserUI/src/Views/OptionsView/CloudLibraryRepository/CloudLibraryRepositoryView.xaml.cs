using System.Windows.Controls;

namespace DrataRo.SmartBrowser.UI.Views.OptionsView.CloudLibraryRepository
{
    /// <summary>
    /// Cloud library panel of the options screen: workspace, bucket name and address, connect and remove (data context: OptionsMainViewModel).
    /// </summary>
    public partial class CloudLibraryRepositoryView : UserControl
    {
        /// <summary>
        /// The panel binds to the data context it inherits from its window.
        /// </summary>
        public CloudLibraryRepositoryView()
        {
            InitializeComponent();
        }
    }
}
