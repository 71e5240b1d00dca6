using System.Windows.Controls;

namespace DrataRo.SmartBrowser.UI.Views.OptionsView.LibraryReaderRepository
{
    /// <summary>
    /// Families folder panel of the options screen: the library's family folders, reading families into the library, adding and removing folders (data context: OptionsMainViewModel).
    /// </summary>
    public partial class FamilyCreationView : UserControl
    {
        /// <summary>
        /// The panel binds to the data context it inherits from its window.
        /// </summary>
        public FamilyCreationView()
        {
            InitializeComponent();
        }
    }
}
