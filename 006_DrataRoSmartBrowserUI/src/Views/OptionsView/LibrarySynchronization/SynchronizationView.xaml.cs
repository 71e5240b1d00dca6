using System.Windows.Controls;

namespace DrataRo.SmartBrowser.UI.Views.OptionsView.LibrarySynchronization
{
    /// <summary>
    /// Synchronization panel of the options screen: the synchronization extras, the library status and the synchronize command (data context: OptionsMainViewModel).
    /// </summary>
    public partial class SynchronizationView : UserControl
    {
        /// <summary>
        /// The panel binds to the data context it inherits from its window.
        /// </summary>
        public SynchronizationView()
        {
            InitializeComponent();
        }
    }
}
