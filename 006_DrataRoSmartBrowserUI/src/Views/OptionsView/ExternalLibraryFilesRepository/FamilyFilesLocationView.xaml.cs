using System.Windows.Controls;

namespace DrataRo.SmartBrowser.UI.Views.OptionsView.ExternalLibraryFilesRepository
{
    /// <summary>
    /// Extra files panel of the options screen: the folder of preview images and 3-D files (data context: OptionsMainViewModel).
    /// </summary>
    public partial class FamilyFilesLocationView : UserControl
    {
        /// <summary>
        /// The panel binds to the data context it inherits from its window.
        /// </summary>
        public FamilyFilesLocationView()
        {
            InitializeComponent();
        }
    }
}
